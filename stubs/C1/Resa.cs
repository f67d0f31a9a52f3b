// Sostituto di ComponentOne C1Report (libreria di terze parti, non disponibile): resa ed esportazione del report.
// Ogni sezione visibile diventa un blocco alto quanto la sezione (intestazione del report, intestazioni e piedi di gruppo,
// il dettaglio per ogni riga seguito dai sottoreport filtrati su quella riga, piede del report); i blocchi vanno in pagine
// secondo Layout (twip) e i campi calcolati si valutano nelle sole forme scritte da ValoreStampa: colonne (Colonna o [Colonna]),
// testi tra virgolette uniti da &, Page, Pages e le funzioni di aggregazione sulle righe del gruppo o del report.
// Formati: testo, HTML, RTF, TIFF (immagini di pagina con System.Drawing), PDF (PdfPig, carattere TrueType di sistema),
// Excel xls e xlsx (NPOI: un foglio con le righe di campi della resa in testo).
// Il documento di stampa prende dal layout orientamento e formato della pagina.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Writer;

namespace C1.C1Report
{
	/// <summary>
	/// Sezione da stampare: riga corrente, righe su cui si calcolano le aggregazioni, posizione (twip) nella pagina
	/// </summary>
	internal sealed class Blocco
	{
		public Section Sezione;
		public DataRowView Riga;
		public List<DataRowView> Ambito;
		public double X, Y, Larghezza;
		public bool Interruzione;
	}

	/// <summary>
	/// Testo valutato di un campo, in posizione assoluta (twip) nella pagina
	/// </summary>
	internal sealed class Elemento
	{
		public Field Campo;
		public string Testo;
		public double X, Y;
		/// <summary>Valore del campo fatto di un solo termine (colonna o aggregazione), per le celle di Excel</summary>
		public object Valore;
	}

	internal sealed class Pagina
	{
		public readonly List<Blocco> Blocchi = new List<Blocco>();
		public readonly List<Elemento> Elementi = new List<Elemento>();
	}

	public partial class C1Report
	{
		private static readonly string[] Aggregazioni = { "Count", "Sum", "Avg", "Min", "Max", "StDev", "StDevP", "Var", "VarP" };
		private List<Pagina> mPagine;
		private PrintDocument mDocument;

		/// <summary>
		/// Documento di stampa che disegna le pagine del report (rese di nuovo a ogni stampa)
		/// </summary>
		public PrintDocument Document
		{
			get
			{
				if (mDocument == null)
				{
					int indice = 0;
					mDocument = new PrintDocument();
					mDocument.BeginPrint += (s, e) =>
					{
						Render();
						indice = 0;
						mDocument.DocumentName = ReportName ?? string.Empty;
						// pagina del layout: il formato è in centesimi di pollice, in verticale; l'orientamento lo ruota
						SizeF pagina = DimensioniPagina();
						bool orizzontale = Layout.Orientation == OrientationEnum.Landscape;
						int larghezza = (int)Math.Round((orizzontale ? pagina.Height : pagina.Width) / 14.4);
						int altezza = (int)Math.Round((orizzontale ? pagina.Width : pagina.Height) / 14.4);
						mDocument.DefaultPageSettings.PaperSize = new System.Drawing.Printing.PaperSize(Layout.PaperSize.ToString(), larghezza, altezza);
						mDocument.DefaultPageSettings.Landscape = orizzontale;
					};
					mDocument.PrintPage += (s, e) =>
					{
						Disegna(e.Graphics, mPagine[indice], GraphicsUnit.Point);
						e.HasMorePages = ++indice < mPagine.Count;
					};
				}
				return mDocument;
			}
		}

		public void Render()
		{
			mPagine = Impagina();
		}

		public int GetPageCount()
		{
			return Pagine.Count;
		}

		/// <summary>
		/// Immagine a 96 dpi della pagina (libgdiplus non registra Metafile)
		/// </summary>
		public Image GetPageImage(int pageIndex)
		{
			return Immagine(Pagine[pageIndex]);
		}

		public IEnumerable GetPageImages()
		{
			return Pagine.Select(Immagine).ToList();
		}

		public void RenderToFile(string fileName, FileFormatEnum format)
		{
			using (FileStream file = File.Create(fileName))
			{
				RenderToStream(file, format);
			}
		}

		public void RenderToStream(Stream stream, FileFormatEnum format)
		{
			Render();
			switch (format)
			{
				case FileFormatEnum.Text:
					ScriviTesto(stream);
					break;
				case FileFormatEnum.Html:
				case FileFormatEnum.DrilldownViewer:
				case FileFormatEnum.PagedViewer:
					ScriviHtml(stream, true);
					break;
				case FileFormatEnum.Rtf:
					ScriviRtf(stream);
					break;
				case FileFormatEnum.Tiff:
					ScriviTiff(stream);
					break;
				case FileFormatEnum.Pdf:
				case FileFormatEnum.PDFEmbedFonts:
					ScriviPdf(stream);
					break;
				case FileFormatEnum.Xls:
				case FileFormatEnum.Xlsx:
					ScriviExcel(stream, format == FileFormatEnum.Xlsx, null);
					break;
				default:
					throw new NotSupportedException("Il sostituto di C1Report non produce il formato " + format);
			}
		}

		/// <summary>
		/// Come RenderToStream: il sostituto non scrive immagini, quindi nessuna cartella fileName + "_files"
		/// </summary>
		public void RenderToStream(Stream stream, FileFormatEnum format, string idPrefix, string fileName)
		{
			RenderToStream(stream, format);
		}

		/// <summary>
		/// HtmlFilter (EncodeHtml falso lascia il testo dei campi com'è) o XlsFilter (foglio SheetName, xlsx se OpenXml)
		/// </summary>
		public void RenderToFilter(ExportFilter filter)
		{
			HtmlFilter html = filter as HtmlFilter;
			XlsFilter xls = filter as XlsFilter;
			Action<Stream> scrivi = flusso =>
			{
				if (xls != null)
				{
					ScriviExcel(flusso, xls.OpenXml, xls.SheetName);
				}
				else
				{
					ScriviHtml(flusso, html.EncodeHtml);
				}
			};
			Render();
			if (filter.Stream != null)
			{
				scrivi(filter.Stream);
				return;
			}
			using (FileStream file = File.Create(filter.FileName))
			{
				scrivi(file);
			}
		}

		private List<Pagina> Pagine
		{
			get
			{
				if (mPagine == null)
				{
					Render();
				}
				return mPagine;
			}
		}

		#region Impaginazione e valutazione

		/// <summary>
		/// Righe della fonte dati (filtro della vista, del report e del campo sottoreport) ordinate per gruppi e poi come la vista
		/// </summary>
		private List<DataRowView> Righe(string filtro)
		{
			DataView vista = DataSource.Recordset as DataView;
			DataTable tabella = vista != null ? vista.Table : DataSource.Recordset as DataTable;
			if (tabella == null)
			{
				if (DataSource.Recordset != null)
				{
					throw new NotSupportedException("Fonte dati non gestita: " + DataSource.Recordset.GetType());
				}
				return new List<DataRowView>();
			}
			string condizione = string.Join(" AND ", new[] { vista == null ? null : vista.RowFilter, DataSource.Filter, filtro }
				.Where(f => !string.IsNullOrEmpty(f)).Select(f => "(" + f + ")"));
			IEnumerable<string> ordine = Groups.Where(g => g.Sort != SortEnum.NoSort && tabella.Columns.Contains(Colonna(g.GroupBy)))
				.Select(g => "[" + Colonna(g.GroupBy) + "]" + (g.Sort == SortEnum.Descending ? " DESC" : string.Empty));
			if (vista != null && !string.IsNullOrEmpty(vista.Sort))
			{
				ordine = ordine.Concat(new[] { vista.Sort });
			}
			return new DataView(tabella, condizione, string.Join(", ", ordine), DataViewRowState.CurrentRows).Cast<DataRowView>().ToList();
		}

		private static string Colonna(string testo)
		{
			testo = (testo ?? string.Empty).Trim();
			return testo.StartsWith("[") && testo.EndsWith("]") ? testo.Substring(1, testo.Length - 2) : testo;
		}

		private List<Blocco> Corpo(double x, string filtro)
		{
			List<DataRowView> righe = Righe(filtro);
			List<Blocco> blocchi = new List<Blocco>();
			Aggiungi(blocchi, Sections.Header, righe.FirstOrDefault(), righe, x);
			Raggruppa(blocchi, righe, righe, 0, x);
			Aggiungi(blocchi, Sections.Footer, righe.LastOrDefault(), righe, x);
			return blocchi;
		}

		private void Raggruppa(List<Blocco> blocchi, List<DataRowView> righe, List<DataRowView> tutte, int livello, double x)
		{
			if (livello == Groups.Count)
			{
				foreach (DataRowView riga in righe)
				{
					Aggiungi(blocchi, Sections.Detail, riga, tutte, x);
					foreach (Field campo in Sections.Detail.Fields.Where(f => f.Subreport != null && f.Visible && Sections.Detail.Visible))
					{
						blocchi.AddRange(campo.Subreport.Corpo(x + campo.Left, Espressione(campo.Text, null, riga, tutte, 0, 0)));
					}
				}
				return;
			}
			Group gruppo = Groups.ElementAt(livello);
			string colonna = Colonna(gruppo.GroupBy);
			for (int inizio = 0, fine; inizio < righe.Count; inizio = fine)
			{
				for (fine = inizio + 1; fine < righe.Count && Equals(Valore(righe[fine], colonna), Valore(righe[inizio], colonna)); fine++)
				{
				}
				List<DataRowView> parte = righe.GetRange(inizio, fine - inizio);
				Aggiungi(blocchi, gruppo.SectionHeader, parte[0], parte, x);
				Raggruppa(blocchi, parte, tutte, livello + 1, x);
				Aggiungi(blocchi, gruppo.SectionFooter, parte[parte.Count - 1], parte, x);
			}
		}

		private static object Valore(DataRowView riga, string colonna)
		{
			return riga.Row.Table.Columns.Contains(colonna) ? riga[colonna] : null;
		}

		private void Aggiungi(List<Blocco> blocchi, Section sezione, DataRowView riga, List<DataRowView> ambito, double x)
		{
			if (sezione.Visible)
			{
				blocchi.Add(new Blocco { Sezione = sezione, Riga = riga, Ambito = ambito, X = x, Larghezza = Layout.Width });
			}
			if (sezione.ForcePageBreak == ForcePageBreakEnum.After && blocchi.Count > 0)
			{
				blocchi[blocchi.Count - 1].Interruzione = true;
			}
		}

		/// <summary>
		/// Dimensioni della pagina in twip: personalizzate (già orientate) o A4/Letter secondo l'orientamento
		/// </summary>
		private SizeF DimensioniPagina()
		{
			bool letter = Layout.PaperSize == PaperKind.Letter;
			double larghezza = letter ? 12240 : 11906, altezza = letter ? 15840 : 16838;
			if (Layout.PaperSize == PaperKind.Custom)
			{
				larghezza = Layout.CustomWidth > 0 ? Layout.CustomWidth : larghezza;
				altezza = Layout.CustomHeight > 0 ? Layout.CustomHeight : altezza;
			}
			else if (Layout.Orientation == OrientationEnum.Landscape)
			{
				double scambio = larghezza;
				larghezza = altezza;
				altezza = scambio;
			}
			return new SizeF((float)larghezza, (float)altezza);
		}

		/// <summary>
		/// Blocchi in pagine: intestazione di pagina in cima (nella prima dopo l'intestazione del report, come in C1Report),
		/// piede di pagina in fondo; poi i testi dei campi, con numero e totale delle pagine
		/// </summary>
		private List<Pagina> Impagina()
		{
			Section piede = Sections.PageFooter;
			double basso = DimensioniPagina().Height - Layout.MarginBottom - (piede.Visible ? piede.Height : 0);
			List<Blocco> corpo = Corpo(0, null);
			bool titoloPrima = corpo.Count > 0 && corpo[0].Sezione == Sections.Header;
			List<Pagina> pagine = new List<Pagina>();
			double y = 0;
			int nellaPagina = 0;
			bool nuovaPagina = true;
			foreach (Blocco blocco in corpo.DefaultIfEmpty())
			{
				if (nuovaPagina || (blocco != null && nellaPagina > 0 && y + blocco.Sezione.Height > basso))
				{
					pagine.Add(new Pagina());
					nellaPagina = 0;
					y = pagine.Count > 1 || !titoloPrima ? Posiziona(pagine.Last(), Sections.PageHeader, Layout.MarginTop) : Layout.MarginTop;
				}
				if (blocco == null)
				{
					break;
				}
				blocco.Y = y;
				y += blocco.Sezione.Height;
				pagine.Last().Blocchi.Add(blocco);
				if (++nellaPagina == 1 && titoloPrima && pagine.Count == 1)
				{
					y = Posiziona(pagine.Last(), Sections.PageHeader, y);
				}
				nuovaPagina = blocco.Interruzione;
			}
			for (int i = 0; i < pagine.Count; i++)
			{
				Pagina pagina = pagine[i];
				Posiziona(pagina, piede, basso);
				foreach (Blocco blocco in pagina.Blocchi)
				{
					foreach (Field campo in blocco.Sezione.Fields.Where(f => f.Visible && f.Subreport == null))
					{
						pagina.Elementi.Add(new Elemento
						{
							Campo = campo,
							X = Layout.MarginLeft + blocco.X + campo.Left,
							Y = blocco.Y + campo.Top,
							Testo = campo.Calculated ? Espressione(campo.Text, campo.Format, blocco.Riga, blocco.Ambito, i + 1, pagine.Count) : campo.Text ?? string.Empty,
							Valore = campo.Calculated && campo.Text != null && campo.Text.IndexOfAny(new[] { '"', '&' }) < 0 ? ValoreTermine(campo.Text.Trim(), blocco.Riga, blocco.Ambito) : null
						});
					}
				}
			}
			return pagine;
		}

		/// <summary>
		/// Mette nella pagina, all'altezza y, l'intestazione o il piede di pagina se visibile; restituisce l'altezza seguente
		/// </summary>
		private double Posiziona(Pagina pagina, Section sezione, double y)
		{
			if (!sezione.Visible)
			{
				return y;
			}
			pagina.Blocchi.Add(new Blocco { Sezione = sezione, Ambito = new List<DataRowView>(), Y = y, Larghezza = Layout.Width });
			return y + sezione.Height;
		}

		/// <summary>
		/// Valuta un'espressione: testi tra virgolette ("" è una virgoletta) e termini, uniti da &
		/// </summary>
		private static string Espressione(string testo, string formato, DataRowView riga, List<DataRowView> ambito, int pagina, int pagine)
		{
			StringBuilder risultato = new StringBuilder();
			testo = testo ?? string.Empty;
			int i = 0;
			while (i < testo.Length)
			{
				if (testo[i] == '"')
				{
					for (i++; i < testo.Length && (testo[i] != '"' || (i + 1 < testo.Length && testo[i + 1] == '"' && ++i > 0)); i++)
					{
						risultato.Append(testo[i]);
					}
					i++;
				}
				else if (testo[i] == '&' || char.IsWhiteSpace(testo[i]))
				{
					i++;
				}
				else
				{
					int fine = i, parentesi = 0;
					for (; fine < testo.Length && (parentesi > 0 || (testo[fine] != '&' && testo[fine] != '"')); fine++)
					{
						parentesi += "[(".IndexOf(testo[fine]) >= 0 ? 1 : "])".IndexOf(testo[fine]) >= 0 ? -1 : 0;
					}
					risultato.Append(Termine(testo.Substring(i, fine - i).Trim(), formato, riga, ambito, pagina, pagine));
					i = fine;
				}
			}
			return risultato.ToString();
		}

		private static string Termine(string termine, string formato, DataRowView riga, List<DataRowView> ambito, int pagina, int pagine)
		{
			if (termine.Equals("Page", StringComparison.OrdinalIgnoreCase))
			{
				return pagina.ToString(CultureInfo.CurrentCulture);
			}
			if (termine.Equals("Pages", StringComparison.OrdinalIgnoreCase))
			{
				return pagine.ToString(CultureInfo.CurrentCulture);
			}
			return Formatta(ValoreTermine(termine, riga, ambito), formato);
		}

		/// <summary>
		/// Valore di una colonna o di un'aggregazione sulle righe dell'ambito; "#Error" se non si può calcolare
		/// </summary>
		private static object ValoreTermine(string termine, DataRowView riga, List<DataRowView> ambito)
		{
			Match funzione = Regex.Match(termine, @"^(\w+)\s*\((.*)\)$");
			string colonna = Colonna(funzione.Success ? funzione.Groups[2].Value : termine);
			DataTable tabella = riga != null ? riga.Row.Table : ambito.Count > 0 ? ambito[0].Row.Table : null;
			if (tabella == null)
			{
				return string.Empty;
			}
			string nome = funzione.Success ? Aggregazioni.FirstOrDefault(a => a.Equals(funzione.Groups[1].Value, StringComparison.OrdinalIgnoreCase)) : null;
			if (!tabella.Columns.Contains(colonna) || (funzione.Success && nome == null))
			{
				return "#Error";
			}
			if (!funzione.Success)
			{
				return riga == null ? null : riga[colonna];
			}
			try
			{
				return Aggrega(nome, ambito.Select(r => r[colonna]).Where(v => v != null && !(v is DBNull)).ToList());
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException)
			{
				return "#Error";
			}
		}

		/// <summary>
		/// Count, Min, Max sui valori non nulli; le altre sui numeri (Var e StDev campionarie, VarP e StDevP della popolazione)
		/// </summary>
		private static object Aggrega(string nome, List<object> valori)
		{
			if (nome == "Count")
			{
				return valori.Count;
			}
			int gradi = valori.Count - (nome == "Var" || nome == "StDev" ? 1 : 0);
			if (gradi <= 0)
			{
				return null;
			}
			if (nome == "Min" || nome == "Max")
			{
				return nome == "Min" ? valori.Min() : valori.Max();
			}
			List<double> numeri = valori.Select(v => Convert.ToDouble(v, CultureInfo.CurrentCulture)).ToList();
			double media = numeri.Average();
			double varianza = numeri.Sum(n => (n - media) * (n - media)) / gradi;
			return nome == "Sum" ? numeri.Sum() : nome == "Avg" ? media : nome.StartsWith("StDev") ? Math.Sqrt(varianza) : varianza;
		}

		private static string Formatta(object valore, string formato)
		{
			IFormattable formattabile = valore as IFormattable;
			if (formattabile != null && !string.IsNullOrEmpty(formato))
			{
				return formattabile.ToString(formato, CultureInfo.CurrentCulture);
			}
			return valore is DBNull ? string.Empty : Convert.ToString(valore, CultureInfo.CurrentCulture);
		}

		#endregion

		#region Disegno e formati

		private static float Punti(double twip)
		{
			return (float)(twip / 20);
		}

		private System.Drawing.Font Carattere(Field campo)
		{
			FontHolder carattere = campo.Font;
			return new System.Drawing.Font(carattere.Name ?? Font.Name ?? "Arial", carattere.Size > 0 ? carattere.Size : Font.Size > 0 ? Font.Size : 8,
				(carattere.Bold ? FontStyle.Bold : FontStyle.Regular) | (carattere.Italic ? FontStyle.Italic : FontStyle.Regular));
		}

		/// <summary>
		/// Disegna la pagina nell'unità data (pixel su un'immagine, punti su una stampante: sotto Mono le altre unità
		/// spostano il testo): sfondi delle sezioni, linee, bordi e testi allineati nel rettangolo del campo. Il testo va
		/// in un punto calcolato: con un rettangolo libgdiplus non lo disegna sulle stampanti.
		/// </summary>
		private void Disegna(Graphics g, Pagina pagina, GraphicsUnit unita)
		{
			g.PageUnit = unita;
			float scala = unita == GraphicsUnit.Pixel ? g.DpiX / 1440f : 1 / 20f;
			foreach (Blocco blocco in pagina.Blocchi.Where(b => !b.Sezione.BackColor.IsEmpty))
			{
				using (Brush sfondo = new SolidBrush(blocco.Sezione.BackColor))
				{
					g.FillRectangle(sfondo, (float)(Layout.MarginLeft + blocco.X) * scala, (float)blocco.Y * scala, (float)blocco.Larghezza * scala, (float)blocco.Sezione.Height * scala);
				}
			}
			foreach (Elemento elemento in pagina.Elementi)
			{
				Field campo = elemento.Campo;
				RectangleF area = new RectangleF((float)elemento.X * scala, (float)elemento.Y * scala, (float)campo.Width * scala, (float)campo.Height * scala);
				if (campo.LineSlant != LineSlantEnum.NoSlant || campo.BorderStyle == BorderStyleEnum.Solid)
				{
					using (Pen penna = new Pen(campo.BorderColor.IsEmpty ? Color.Black : campo.BorderColor, Math.Max((float)campo.LineWidth * scala, 1)))
					{
						if (campo.LineSlant != LineSlantEnum.NoSlant)
						{
							g.DrawLine(penna, area.Left, area.Top, area.Right, area.Bottom);
						}
						else
						{
							g.DrawRectangle(penna, area.X, area.Y, area.Width, area.Height);
						}
					}
				}
				string allineamento = campo.Align.ToString();
				using (System.Drawing.Font carattere = Carattere(campo))
				using (Brush pennello = new SolidBrush(campo.ForeColor.IsEmpty ? Color.Black : campo.ForeColor))
				{
					SizeF misura = g.MeasureString(elemento.Testo, carattere);
					float x = allineamento.StartsWith("Right") ? area.Right - misura.Width : allineamento.StartsWith("Center") ? area.X + (area.Width - misura.Width) / 2 : area.X;
					float y = allineamento.EndsWith("Bottom") ? area.Bottom - misura.Height : allineamento.EndsWith("Center") ? area.Y + (area.Height - misura.Height) / 2 : area.Y;
					g.DrawString(elemento.Testo, carattere, pennello, x, y);
				}
			}
		}

		private Bitmap Immagine(Pagina pagina)
		{
			SizeF dimensioni = DimensioniPagina();
			Bitmap immagine = new Bitmap((int)(dimensioni.Width / 15), (int)(dimensioni.Height / 15));
			immagine.SetResolution(96, 96);
			using (Graphics g = Graphics.FromImage(immagine))
			{
				g.Clear(Color.White);
				Disegna(g, pagina, GraphicsUnit.Pixel);
			}
			return immagine;
		}

		/// <summary>
		/// Righe di testo della pagina: i campi non vuoti con la stessa altezza, da sinistra a destra
		/// </summary>
		private static IEnumerable<List<Elemento>> RigheTesto(Pagina pagina)
		{
			return pagina.Elementi.Where(e => e.Testo.Length > 0).GroupBy(e => e.Y).OrderBy(r => r.Key).Select(r => r.OrderBy(e => e.X).ToList());
		}

		private static StreamWriter Scrittore(Stream flusso)
		{
			return new StreamWriter(flusso, new UTF8Encoding(false), 4096, true);
		}

		/// <summary>
		/// Una riga per riga di campi, ogni testo alla colonna della sua posizione (120 twip per carattere); pagine separate da \f
		/// </summary>
		private void ScriviTesto(Stream flusso)
		{
			using (StreamWriter scrittore = Scrittore(flusso))
			{
				for (int i = 0; i < mPagine.Count; i++)
				{
					scrittore.Write(i > 0 ? "\f" : string.Empty);
					foreach (List<Elemento> riga in RigheTesto(mPagine[i]))
					{
						StringBuilder linea = new StringBuilder();
						foreach (Elemento elemento in riga)
						{
							int colonna = (int)((elemento.X - Layout.MarginLeft) / 120);
							linea.Append(' ', Math.Max(colonna - linea.Length, linea.Length > 0 ? 1 : 0)).Append(elemento.Testo);
						}
						scrittore.WriteLine(linea);
					}
				}
			}
		}

		private void ScriviHtml(Stream flusso, bool codifica)
		{
			using (StreamWriter scrittore = Scrittore(flusso))
			{
				scrittore.WriteLine("<html><head><meta charset=\"utf-8\"><title>" + Html(ReportName) + "</title></head><body>");
				foreach (Pagina pagina in mPagine)
				{
					scrittore.WriteLine("<table>");
					foreach (List<Elemento> riga in RigheTesto(pagina))
					{
						scrittore.WriteLine("<tr>" + string.Concat(riga.Select(e => "<td>" + (codifica ? Html(e.Testo) : e.Testo) + "</td>")) + "</tr>");
					}
					scrittore.WriteLine("</table><hr>");
				}
				scrittore.WriteLine("</body></html>");
			}
		}

		private static string Html(string testo)
		{
			return (testo ?? string.Empty).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
		}

		private void ScriviRtf(Stream flusso)
		{
			using (StreamWriter scrittore = Scrittore(flusso))
			{
				scrittore.WriteLine(@"{\rtf1\ansi\deff0{\fonttbl{\f0 " + (Font.Name ?? "Arial") + @";}}\fs" + (int)(Font.Size > 0 ? Font.Size * 2 : 16));
				for (int i = 0; i < mPagine.Count; i++)
				{
					scrittore.Write(i > 0 ? @"\page " : string.Empty);
					foreach (List<Elemento> riga in RigheTesto(mPagine[i]))
					{
						scrittore.WriteLine(string.Join(@"\tab ", riga.Select(e => string.Concat(e.Testo.Select(c =>
							c == '\\' || c == '{' || c == '}' ? "\\" + c : c > 127 ? @"\u" + (short)c + "?" : c.ToString())))) + @"\par");
					}
				}
				scrittore.WriteLine("}");
			}
		}

		/// <summary>
		/// Un foglio (xls, o xlsx con openXml) con le righe di campi della resa in testo, un campo per cella nella colonna
		/// della sua posizione; i numeri come numeri
		/// </summary>
		private void ScriviExcel(Stream flusso, bool openXml, string nomeFoglio)
		{
			List<List<Elemento>> righe = mPagine.SelectMany(RigheTesto).ToList();
			List<double> colonne = righe.SelectMany(r => r).Select(e => e.X).Distinct().OrderBy(x => x).ToList();
			IWorkbook cartella = openXml ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
			ISheet foglio = cartella.CreateSheet(string.IsNullOrEmpty(nomeFoglio) ? ReportName ?? "Foglio1" : nomeFoglio);
			for (int i = 0; i < righe.Count; i++)
			{
				IRow riga = foglio.CreateRow(i);
				foreach (Elemento elemento in righe[i])
				{
					ICell cella = riga.CreateCell(colonne.IndexOf(elemento.X));
					TypeCode tipo = elemento.Valore == null ? TypeCode.Empty : Type.GetTypeCode(elemento.Valore.GetType());
					if (tipo >= TypeCode.SByte && tipo <= TypeCode.Decimal)
					{
						cella.SetCellValue(Convert.ToDouble(elemento.Valore, CultureInfo.InvariantCulture));
					}
					else
					{
						cella.SetCellValue(elemento.Testo);
					}
				}
			}
			cartella.Write(flusso, true);
		}

		/// <summary>
		/// Un'unica immagine con le pagine una sotto l'altra: libgdiplus non scrive TIFF a più pagine (SaveAdd)
		/// </summary>
		private void ScriviTiff(Stream flusso)
		{
			List<Bitmap> immagini = mPagine.Select(Immagine).ToList();
			using (Bitmap tutte = new Bitmap(immagini[0].Width, immagini.Sum(i => i.Height)))
			{
				using (Graphics g = Graphics.FromImage(tutte))
				{
					int y = 0;
					foreach (Bitmap immagine in immagini)
					{
						g.DrawImage(immagine, 0, y, immagine.Width, immagine.Height);
						y += immagine.Height;
						immagine.Dispose();
					}
				}
				tutte.Save(flusso, ImageFormat.Tiff);
			}
		}

		/// <summary>
		/// PDF con PdfPig; i caratteri standard di PdfPig non hanno le lettere accentate, quindi si incorpora un TrueType di sistema
		/// </summary>
		private void ScriviPdf(Stream flusso)
		{
			SizeF dimensioni = DimensioniPagina();
			float altezza = Punti(dimensioni.Height);
			using (PdfDocumentBuilder documento = new PdfDocumentBuilder())
			{
				PdfDocumentBuilder.AddedFont normale = documento.AddTrueTypeFont(CaratterePdf(false)), grassetto = documento.AddTrueTypeFont(CaratterePdf(true));
				foreach (Pagina pagina in mPagine)
				{
					PdfPageBuilder foglio = documento.AddPage(Punti(dimensioni.Width), altezza);
					foreach (Blocco blocco in pagina.Blocchi.Where(b => !b.Sezione.BackColor.IsEmpty))
					{
						foglio.SetTextAndFillColor(blocco.Sezione.BackColor.R, blocco.Sezione.BackColor.G, blocco.Sezione.BackColor.B);
						foglio.DrawRectangle(new PdfPoint(Punti(Layout.MarginLeft + blocco.X), altezza - Punti(blocco.Y + blocco.Sezione.Height)),
							Punti(blocco.Larghezza), Punti(blocco.Sezione.Height), 0, true);
					}
					foreach (Elemento elemento in pagina.Elementi)
					{
						Field campo = elemento.Campo;
						double x = Punti(elemento.X), y = altezza - Punti(elemento.Y), larghezza = Punti(campo.Width), alto = Punti(campo.Height);
						if (campo.LineSlant != LineSlantEnum.NoSlant)
						{
							foglio.DrawLine(new PdfPoint(x, y), new PdfPoint(x + larghezza, y - alto), Math.Max(Punti(campo.LineWidth), 0.5));
						}
						else if (campo.BorderStyle == BorderStyleEnum.Solid)
						{
							foglio.DrawRectangle(new PdfPoint(x, y - alto), larghezza, alto, 0.5);
						}
						if (elemento.Testo.Length == 0)
						{
							continue;
						}
						double dimensione = campo.Font.Size > 0 ? campo.Font.Size : Font.Size > 0 ? Font.Size : 8;
						PdfDocumentBuilder.AddedFont carattere = campo.Font.Bold ? grassetto : normale;
						string testo = elemento.Testo;
						double esteso;
						try
						{
							esteso = foglio.MeasureText(testo, dimensione, new PdfPoint(0, 0), carattere).Select(l => l.EndBaseLine.X).DefaultIfEmpty(0).Max();
						}
						catch (InvalidOperationException)
						{
							// lettera che il carattere non ha
							testo = new string(testo.Select(c => c < ' ' ? ' ' : c < '\u0250' ? c : '?').ToArray());
							esteso = foglio.MeasureText(testo, dimensione, new PdfPoint(0, 0), carattere).Select(l => l.EndBaseLine.X).DefaultIfEmpty(0).Max();
						}
						string allineamento = campo.Align.ToString();
						double xTesto = allineamento.StartsWith("Right") ? x + larghezza - esteso : allineamento.StartsWith("Center") ? x + (larghezza - esteso) / 2 : x;
						double yTesto = allineamento.EndsWith("Bottom") ? y - alto + dimensione * 0.25 : y - (alto + dimensione * 0.7) / 2;
						Color colore = campo.ForeColor.IsEmpty ? Color.Black : campo.ForeColor;
						foglio.SetTextAndFillColor(colore.R, colore.G, colore.B);
						foglio.AddText(testo, dimensione, new PdfPoint(xTesto, yTesto), carattere);
					}
				}
				byte[] dati = documento.Build();
				flusso.Write(dati, 0, dati.Length);
			}
		}

		private static byte[] CaratterePdf(bool grassetto)
		{
			string[] nomi = grassetto ? new[] { "DejaVuSans-Bold.ttf", "arialbd.ttf" } : new[] { "DejaVuSans.ttf", "arial.ttf" };
			foreach (string cartella in new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts" }.Where(Directory.Exists))
			{
				foreach (string nome in nomi)
				{
					string file = Directory.GetFiles(cartella, nome, SearchOption.AllDirectories).FirstOrDefault();
					if (file != null)
					{
						return File.ReadAllBytes(file);
					}
				}
			}
			throw new NotSupportedException("Esportazione PDF: nessun carattere TrueType (DejaVu Sans o Arial) installato");
		}

		#endregion
	}
}
