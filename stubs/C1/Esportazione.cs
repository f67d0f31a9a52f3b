// Sostituto di ComponentOne C1Report (libreria di terze parti, non disponibile): filtri di esportazione.
// Conservano destinazione e opzioni per C1Report.RenderToFilter, che scrive HTML ed Excel.
using System.IO;

namespace C1.C1Report
{
	/// <summary>
	/// Destinazione di un'esportazione: file oppure flusso
	/// </summary>
	public abstract class ExportFilter
	{
		protected ExportFilter(string fileName)
		{
			FileName = fileName;
		}

		protected ExportFilter(Stream stream)
		{
			Stream = stream;
		}

		internal string FileName { get; private set; }
		internal Stream Stream { get; private set; }
	}

	public class XlsFilter : ExportFilter
	{
		public XlsFilter(string fileName) : base(fileName) { }
		public XlsFilter(Stream stream) : base(stream) { }

		public string SheetName { get; set; }

		/// <summary>
		/// Vero per il formato xlsx
		/// </summary>
		public bool OpenXml { get; set; }
	}

	public class HtmlFilter : ExportFilter
	{
		public HtmlFilter(string fileName) : base(fileName) { EncodeHtml = true; }
		public HtmlFilter(Stream stream) : base(stream) { EncodeHtml = true; }

		/// <summary>
		/// Vero (il predefinito) per codificare come HTML il testo dei campi
		/// </summary>
		public bool EncodeHtml { get; set; }
	}
}
