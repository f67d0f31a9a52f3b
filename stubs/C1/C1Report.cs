// Sostituto di ComponentOne C1Report (libreria di terze parti, non disponibile): classe del report.
// Il modello a oggetti conserva davvero i valori; caricamento, salvataggio, resa ed esportazione
// arriveranno con l'issue 7 "Reports, exports and non-fiscal printing" e per ora sollevano NotImplementedException.
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Xml;

namespace C1.C1Report
{
	/// <summary>
	/// Report: sezioni, gruppi, campi, impostazioni di pagina e fonte dati
	/// </summary>
	public class C1Report
	{
		private SectionCollection mSections;
		private GroupCollection mGroups;
		private FieldCollection mFields;
		private Layout mLayout;
		private DataSource mDataSource;
		private FontHolder mFont;
		private readonly CompatibilityOptions mCompatibilityOptions = new CompatibilityOptions();

		public C1Report()
		{
			Clear();
		}

		public EmfType EmfType { get; set; }
		public bool UseGdiPlusTextRendering { get; set; }
		public bool UsePrinterResolution { get; set; }
		public string ReportName { get; set; }
		public object Tag { get; set; }

		public CompatibilityOptions CompatibilityOptions { get { return mCompatibilityOptions; } }
		public SectionCollection Sections { get { return mSections; } }
		public GroupCollection Groups { get { return mGroups; } }

		/// <summary>
		/// Tutti i campi del report, di qualunque sezione (anche di gruppo)
		/// </summary>
		public FieldCollection Fields { get { return mFields; } }
		public Layout Layout { get { return mLayout; } }
		public DataSource DataSource { get { return mDataSource; } }
		public FontHolder Font { get { return mFont; } }

		/// <summary>
		/// Riporta il report allo stato iniziale: sezioni vuote, nessun gruppo né campo,
		/// impostazioni di pagina, fonte dati, carattere, nome e tag azzerati
		/// </summary>
		public void Clear()
		{
			mFields = new FieldCollection(null);
			mSections = new SectionCollection(mFields);
			mGroups = new GroupCollection(mFields);
			mLayout = new Layout();
			mDataSource = new DataSource();
			mFont = new FontHolder();
			ReportName = null;
			Tag = null;
		}

		// Membri di resa, caricamento, salvataggio ed esportazione: issue 7

		public PrintDocument Document
		{
			get { throw new NotImplementedException("issue 7"); }
		}

		public void Load(XmlDocument doc, string reportName)
		{
			throw new NotImplementedException("issue 7");
		}

		public string[] GetReportInfo(XmlDocument doc)
		{
			throw new NotImplementedException("issue 7");
		}

		public void Save(XmlWriter writer, bool embedSubreports)
		{
			throw new NotImplementedException("issue 7");
		}

		public void Save(XmlWriter writer, bool embedSubreports, bool writeHeader)
		{
			throw new NotImplementedException("issue 7");
		}

		public void Render()
		{
			throw new NotImplementedException("issue 7");
		}

		public void RenderToFile(string fileName, FileFormatEnum format)
		{
			throw new NotImplementedException("issue 7");
		}

		public void RenderToStream(Stream stream, FileFormatEnum format)
		{
			throw new NotImplementedException("issue 7");
		}

		public void RenderToStream(Stream stream, FileFormatEnum format, string idPrefix, string fileName)
		{
			throw new NotImplementedException("issue 7");
		}

		public void RenderToFilter(ExportFilter filter)
		{
			throw new NotImplementedException("issue 7");
		}

		public int GetPageCount()
		{
			throw new NotImplementedException("issue 7");
		}

		public Metafile GetPageImage(int pageIndex)
		{
			throw new NotImplementedException("issue 7");
		}

		public IEnumerable GetPageImages()
		{
			throw new NotImplementedException("issue 7");
		}
	}

	/// <summary>
	/// Impostazioni di pagina; le misure sono in twip
	/// </summary>
	public class Layout
	{
		public double Width { get; set; }
		public double CustomWidth { get; set; }
		public double CustomHeight { get; set; }
		public double MarginLeft { get; set; }
		public double MarginRight { get; set; }
		public double MarginTop { get; set; }
		public double MarginBottom { get; set; }
		public PaperKind PaperSize { get; set; }
		public OrientationEnum Orientation { get; set; }
	}

	/// <summary>
	/// Fonte dati del report: DataTable o DataView, con filtro facoltativo
	/// </summary>
	public class DataSource
	{
		public object Recordset { get; set; }
		public string Filter { get; set; }
	}

	public class CompatibilityOptions
	{
		public bool StretchBarCodesAsImages { get; set; }
	}
}
