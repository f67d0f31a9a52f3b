// Sostituto della libreria frwsys del produttore (non disponibile): eccezioni del framework.
using System;
using System.Runtime.Serialization;

namespace frwsys
{
	[Serializable]
	public class ErroreInterno : Exception
	{
		public ErroreInterno(string messaggio) : base(messaggio) { }
		protected ErroreInterno(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	[Serializable]
	public class ErroreInternoFramework : Exception
	{
		public ErroreInternoFramework(string messaggio) : base(messaggio) { }
		protected ErroreInternoFramework(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	[Serializable]
	public class ErroreInternoApplicazione : Exception
	{
		public ErroreInternoApplicazione(string messaggio) : base(messaggio) { }
		protected ErroreInternoApplicazione(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	[Serializable]
	public class ErroreClient : Exception
	{
		public ErroreClient(string messaggio) : base(messaggio) { }
		protected ErroreClient(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	[Serializable]
	public class ErroreUtente : Exception
	{
		public ErroreUtente(string messaggio) : base(messaggio) { }
		protected ErroreUtente(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	[Serializable]
	public class ErroreFileConfigurazione : Exception
	{
		public ErroreFileConfigurazione(string messaggio) : base(messaggio) { }
		protected ErroreFileConfigurazione(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	[Serializable]
	public class ErroreDimFileAllegato : Exception
	{
		public ErroreDimFileAllegato(string messaggio) : base(messaggio) { }
		protected ErroreDimFileAllegato(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	[Serializable]
	public class ErroreFileNonAccettato : Exception
	{
		public ErroreFileNonAccettato(string messaggio) : base(messaggio) { }
		protected ErroreFileNonAccettato(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
