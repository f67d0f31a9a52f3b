using System;
using System.Reflection;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Esegue un metodo statico di test in un dominio applicativo nuovo: la configurazione dei canali client
	/// (ConfiguraCanaleClient) si può fare una volta sola per dominio
	/// </summary>
	public class AltroDominio : MarshalByRefObject
	{
		public void Invoca(string tipo, string metodo, object[] argomenti)
		{
			try
			{
				Type.GetType(tipo).GetMethod(metodo).Invoke(null, argomenti);
			}
			catch (TargetInvocationException e)
			{
				// Rethrows with the inner exception's full text, so a failing assertion shows its
				// own message and stack instead of the reflection wrapper.
				throw new Exception(e.InnerException.ToString());
			}
		}

		public static void Esegui(Type tipo, string metodo, params object[] argomenti)
		{
			// The new domain reuses the current setup, so it has the same base folder and
			// configuration file.
			AppDomain dominio = AppDomain.CreateDomain(metodo, null, AppDomain.CurrentDomain.SetupInformation);
			AltroDominio esecutore = (AltroDominio)dominio.CreateInstanceAndUnwrap(typeof(AltroDominio).Assembly.FullName, typeof(AltroDominio).FullName);
			// The assembly-qualified name lets Type.GetType in the new domain load the test
			// assembly.
			esecutore.Invoca(tipo.AssemblyQualifiedName, metodo, argomenti);
		}
	}
}
