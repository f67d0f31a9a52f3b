// Sostituto di ComponentOne C1Report (libreria di terze parti, non disponibile): classe del report.
// Il modello a oggetti conserva i valori; Save e Load scrivono e rileggono una forma XML semplice
// (<Reports><Report>…</Report></Reports>, quella che ValoreStampa modifica con LINQ to XML). Resa ed esportazione in Resa.cs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace C1.C1Report
{
	/// <summary>
	/// Report: sezioni, gruppi, campi, impostazioni di pagina e fonte dati
	/// </summary>
	public partial class C1Report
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
			mPagine = null;
		}

		/// <summary>
		/// Scrive l'elemento Report dentro l'elemento aperto del writer (Reports)
		/// </summary>
		public void Save(XmlWriter writer, bool embedSubreports)
		{
			Save(writer, embedSubreports, true);
		}

		/// <summary>
		/// Scrive l'elemento Report dentro l'elemento aperto del writer (Reports): nome, tag, carattere, pagina, filtro,
		/// gruppi, sezioni (le cinque fisse nell'ordine di SectionTypeEnum, poi intestazione e piede di ogni gruppo) e campi
		/// (Section è l'indice della sezione). Il sottoreport di un campo è scritto per nome: il chiamante salva i sottoreport
		/// come altri Report dello stesso documento, quindi embedSubreports e writeHeader non cambiano nulla.
		/// </summary>
		public void Save(XmlWriter writer, bool embedSubreports, bool writeHeader)
		{
			writer.WriteStartElement("Report");
			writer.WriteElementString("Name", ReportName ?? string.Empty);
			if (Tag != null)
			{
				writer.WriteElementString("Tag", Tag.ToString());
			}
			ScriviElemento(writer, "Font", Font, ProprietaCarattere);
			ScriviElemento(writer, "Layout", Layout, ProprietaLayout);
			ScriviElemento(writer, "DataSource", DataSource, new[] { "Filter" });
			writer.WriteStartElement("Groups");
			foreach (Group gruppo in Groups)
			{
				ScriviElemento(writer, "Group", gruppo, ProprietaGruppo);
			}
			writer.WriteEndElement();
			List<Section> sezioni = ElencoSezioni();
			writer.WriteStartElement("Sections");
			foreach (Section sezione in sezioni)
			{
				ScriviElemento(writer, "Section", sezione, ProprietaSezione);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("Fields");
			for (int i = 0; i < sezioni.Count; i++)
			{
				foreach (Field campo in sezioni[i].Fields)
				{
					writer.WriteStartElement("Field");
					ScriviProprieta(writer, campo, ProprietaCampo);
					writer.WriteElementString("Section", i.ToString(CultureInfo.InvariantCulture));
					ScriviElemento(writer, "Font", campo.Font, ProprietaCarattere);
					if (campo.Subreport != null)
					{
						writer.WriteElementString("Subreport", campo.Subreport.ReportName);
					}
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>
		/// Nomi dei report del documento (Reports/Report/Name)
		/// </summary>
		public string[] GetReportInfo(XmlDocument doc)
		{
			return Reports(doc).Select(r => Testo(r, "Name")).ToArray();
		}

		/// <summary>
		/// Carica il report col nome dato, scritto da Save; i sottoreport nominati dai campi, se sono nel documento, vengono caricati anch'essi
		/// </summary>
		public void Load(XmlDocument doc, string reportName)
		{
			XmlElement report = Reports(doc).FirstOrDefault(r => Testo(r, "Name") == reportName);
			if (report == null)
			{
				throw new ArgumentException("Il report \"" + reportName + "\" non è nel documento");
			}
			Clear();
			ReportName = reportName;
			Tag = Testo(report, "Tag");
			LeggiProprieta(report["Font"], Font);
			LeggiProprieta(report["Layout"], Layout);
			LeggiProprieta(report["DataSource"], DataSource);
			foreach (XmlElement gruppo in Figli(report["Groups"]))
			{
				LeggiProprieta(gruppo, Groups.Add(null, null, SortEnum.NoSort));
			}
			List<Section> sezioni = ElencoSezioni();
			int indice = 0;
			foreach (XmlElement sezione in Figli(report["Sections"]))
			{
				LeggiProprieta(sezione, sezioni[indice++]);
			}
			foreach (XmlElement elemento in Figli(report["Fields"]))
			{
				Field campo = sezioni[int.Parse(Testo(elemento, "Section"), CultureInfo.InvariantCulture)].Fields.Add(null, null, 0, 0, 0, 0);
				LeggiProprieta(elemento, campo);
				LeggiProprieta(elemento["Font"], campo.Font);
				string sottoreport = Testo(elemento, "Subreport");
				if (!string.IsNullOrEmpty(sottoreport) && sottoreport != reportName && Reports(doc).Any(r => Testo(r, "Name") == sottoreport))
				{
					campo.Subreport = new C1Report();
					campo.Subreport.Load(doc, sottoreport);
				}
			}
		}

		private static readonly string[] ProprietaCampo = { "Name", "Text", "Tag", "Calculated", "Visible", "CanGrow", "Align", "ForeColor", "BorderColor", "BorderStyle", "LineSlant", "LineWidth", "Left", "Top", "Width", "Height", "MarginLeft", "Anchor", "Format" };
		private static readonly string[] ProprietaSezione = { "Name", "Height", "Visible", "BackColor", "ForcePageBreak" };
		private static readonly string[] ProprietaGruppo = { "Name", "GroupBy", "Sort" };
		private static readonly string[] ProprietaCarattere = { "Name", "Size", "Bold", "Italic" };
		private static readonly string[] ProprietaLayout = { "Width", "CustomWidth", "CustomHeight", "MarginLeft", "MarginRight", "MarginTop", "MarginBottom", "PaperSize", "Orientation" };

		/// <summary>
		/// Sezioni nell'ordine del file: le cinque fisse, poi intestazione e piede di ogni gruppo
		/// </summary>
		private List<Section> ElencoSezioni()
		{
			List<Section> sezioni = Enum.GetValues(typeof(SectionTypeEnum)).Cast<SectionTypeEnum>().Select(t => Sections[t]).ToList();
			foreach (Group gruppo in Groups)
			{
				sezioni.Add(gruppo.SectionHeader);
				sezioni.Add(gruppo.SectionFooter);
			}
			return sezioni;
		}

		private static void ScriviElemento(XmlWriter writer, string nomeElemento, object oggetto, string[] proprieta)
		{
			writer.WriteStartElement(nomeElemento);
			ScriviProprieta(writer, oggetto, proprieta);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Un elemento per proprietà (testo invariante, colori in forma HTML); i valori nulli si omettono, tranne Name
		/// </summary>
		private static void ScriviProprieta(XmlWriter writer, object oggetto, string[] proprieta)
		{
			foreach (string nome in proprieta)
			{
				object valore = oggetto.GetType().GetProperty(nome).GetValue(oggetto, null);
				if (valore is Color)
				{
					valore = ((Color)valore).IsEmpty ? null : ColorTranslator.ToHtml((Color)valore);
				}
				if (valore != null || nome == "Name")
				{
					writer.WriteElementString(nome, Convert.ToString(valore, CultureInfo.InvariantCulture));
				}
			}
		}

		/// <summary>
		/// Assegna le proprietà semplici (testo, numeri, booleani, enumerazioni, colori) che hanno il nome di un elemento figlio
		/// </summary>
		private static void LeggiProprieta(XmlElement elemento, object oggetto)
		{
			foreach (XmlElement figlio in Figli(elemento))
			{
				PropertyInfo proprieta = oggetto.GetType().GetProperty(figlio.Name);
				Type tipo = proprieta == null || !proprieta.CanWrite ? null : proprieta.PropertyType;
				if (tipo == null || !(tipo.IsPrimitive || tipo.IsEnum || tipo == typeof(string) || tipo == typeof(object) || tipo == typeof(Color)))
				{
					continue;
				}
				string testo = figlio.InnerText;
				proprieta.SetValue(oggetto, tipo == typeof(Color) ? ColorTranslator.FromHtml(testo) : tipo.IsEnum ? Enum.Parse(tipo, testo)
					: tipo == typeof(object) ? testo : Convert.ChangeType(testo, tipo, CultureInfo.InvariantCulture), null);
			}
		}

		private static IEnumerable<XmlElement> Reports(XmlDocument doc)
		{
			return Figli(doc.DocumentElement).Where(e => e.Name == "Report");
		}

		private static IEnumerable<XmlElement> Figli(XmlElement elemento)
		{
			return elemento == null ? Enumerable.Empty<XmlElement>() : elemento.ChildNodes.OfType<XmlElement>();
		}

		private static string Testo(XmlElement elemento, string nome)
		{
			XmlElement figlio = elemento[nome];
			return figlio == null ? null : figlio.InnerText;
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
