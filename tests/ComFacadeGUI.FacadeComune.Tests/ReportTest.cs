/*
 * Checks the default layouts that ValoreStampa generates as XML report definitions: a tabular
 * report with groups and subtotals, and a master-detail report with a subreport. It also checks
 * the exports rendered from them: PDF, text, the HTML variants, TIFF, both Excel formats and page
 * images. Helpers build a small sales table, wrap it with grouping by Zona and chosen subtotals,
 * and parse the layout XML to read a named report's fields. Further tests cover multi-page output,
 * the layout editing helpers and rejected inputs.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using frwsys;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using UglyToad.PdfPig;
using Xunit;
using TipoEsportazione = ComFacadeGUI.FacadeComune.ValoreStampa.TipoEsportazione;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Layout predefiniti di ValoreStampa ed esportazioni attraverso il sostituto di C1Report
	/// </summary>
	public class ReportTest
	{
		/// <summary>
		/// Rows cycle through three zone and article pairs; row i has quantity i+1 and amount (i
		/// mod 3 + 1) × 1.25. With three rows: Sud/Gomma 1.25, Nord/Penna 2.50 and Nord/Città 3.75,
		/// so Nord totals 6.25 and the grand total is 7.50.
		/// </summary>
		private static DataTable Vendite(int righe = 3)
		{
			DataTable tabella = new DataTable("Vendite");
			tabella.Columns.Add("Zona", typeof(string));
			tabella.Columns.Add("Articolo", typeof(string));
			tabella.Columns.Add("Quantita", typeof(int));
			tabella.Columns.Add("Importo", typeof(decimal));
			string[] zone = { "Sud", "Nord", "Nord" };
			string[] articoli = { "Gomma", "Penna", "Città" };
			for (int i = 0; i < righe; i++)
			{
				tabella.Rows.Add(zone[i % 3], articoli[i % 3], i + 1, (i % 3 + 1) * 1.25m);
			}
			return tabella;
		}

		private static ValoreStampa Tabulato(DataTable tabella, params FrwSubTotale[] subtotali)
		{
			// Every subtotal also groups by Zona, which matches the single grouping column given
			// to FrwSubTotali.
			ValoreStampa vs = new ValoreStampa(tabella, null, new FrwSubTotali(new ArrayList { "Zona" }, subtotali, true), "Vendite");
			vs.CreaLayoutDefault(Lingua.it);
			return vs;
		}

		private static FrwSubTotale Subtotale(string colonna, FAggregazioneSubTot funzione)
		{
			// The subtotal name is the function followed by the column, for example "Somma
			// Importo".
			return new FrwSubTotale(funzione + " " + colonna, colonna, funzione, new ArrayList { "Zona" });
		}

		private static ValoreStampa Ordini()
		{
			DataTable ordini = new DataTable("Ordini");
			ordini.Columns.Add("Numero", typeof(string));
			ordini.Columns.Add("Cliente", typeof(string));
			ordini.Rows.Add("1", "Mario");
			ordini.Rows.Add("2", "Luigi");
			DataTable righe = new DataTable("Righe");
			righe.Columns.Add("Ordine", typeof(string));
			righe.Columns.Add("Articolo", typeof(string));
			righe.Rows.Add("1", "Penna");
			righe.Rows.Add("2", "Gomma");
			righe.Rows.Add("1", "Matita");
			// Detail rows link to the master through Ordine, with Numero as the master key; order
			// 1's lines are not contiguous, so the export must filter them rather than rely on row
			// order.
			TableFacade dettaglio = new TableFacade(righe, null, "Righe", string.Empty, "Ordine");
			ValoreStampa vs = new ValoreStampa(TipoStampa.DettaglioMultiplo, new TableFacade(ordini, null, "Ordini", "Numero", string.Empty), new ArrayList { dettaglio }, null);
			vs.CreaLayoutDefault(Lingua.it);
			return vs;
		}

		private static XElement Report(string impostazioni, string nome)
		{
			// The root holds one Report element per report; Single fails if the name is missing or
			// appears twice.
			return XDocument.Parse(impostazioni).Root.Elements("Report").Single(r => (string)r.Element("Name") == nome);
		}

		private static string Testo(XElement report, string campo)
		{
			return (string)report.Element("Fields").Elements("Field").First(f => (string)f.Element("Name") == campo).Element("Text");
		}

		private static string Esporta(ValoreStampa vs, TipoEsportazione formato)
		{
			// Exports into a new temporary file and returns its whole text.
			string file = Path.GetTempFileName();
			ValoreStampa.EsportaLayout(file, vs, formato);
			return File.ReadAllText(file);
		}

		[Fact]
		public void LayoutPredefinitoDiTabulatoEDiMasterDetailConSubtotali()
		{
			// Sum of Importo and average of Quantita, both grouped by Zona.
			XElement tabulato = Report(Tabulato(Vendite(), Subtotale("Importo", FAggregazioneSubTot.Somma), Subtotale("Quantita", FAggregazioneSubTot.Media)).Impostazioni, "Vendite");
			Assert.Equal("Importo", Testo(tabulato, "Importo"));
			Assert.Equal("\"Pagina \" & Page & \" di \" & Pages", Testo(tabulato, "Pagina"));
			Assert.Equal("Zona", (string)tabulato.Element("Groups").Element("Group").Element("GroupBy"));
			// pagina A4 verticale (21 x 29,7 cm in twip)
			Assert.Equal(new[] { "11894", "16834", "Portrait" }, new[] { "CustomWidth", "CustomHeight", "Orientation" }.Select(p => (string)tabulato.Element("Layout").Element(p)));
			string[] sezioni = tabulato.Element("Sections").Elements("Section").Select(s => (string)s.Element("Name")).ToArray();
			Assert.Equal(new[] { "Dettagli", "Intestazione documento", "Piè di documento", "Intestazione pagina", "Piè di pagina", "Intestazione gruppo 1", "Piè di gruppo 1" }, sezioni);
			// subtotali nel piè del gruppo (sezione 6), totali generali nel piè di documento (sezione 2)
			Assert.Equal("Sum(Importo)", Testo(tabulato, "SubTot0"));
			Assert.Equal("Avg(Quantita)", Testo(tabulato, "SubTot1"));
			Assert.Equal("Sum(Importo)", Testo(tabulato, "SubTotGenImporto"));
			// Section numbers are zero-based indexes into the order listed in sezioni.
			Assert.Equal("6", (string)tabulato.Descendants("Field").Single(f => (string)f.Element("Name") == "SubTot0").Element("Section"));
			Assert.Equal("2", (string)tabulato.Descendants("Field").Single(f => (string)f.Element("Name") == "SubTotGenImporto").Element("Section"));

			string impostazioni = Ordini().Impostazioni;
			XElement ordini = Report(impostazioni, "Ordini");
			Assert.Equal("Cliente:", Testo(ordini, "Cliente"));
			XElement campoRighe = ordini.Descendants("Field").Single(f => (string)f.Element("Name") == "Righe");
			Assert.Equal("Righe", (string)campoRighe.Element("Subreport"));
			// The subreport field's text is a filter expression matching the detail's Ordine to
			// the master's Numero.
			Assert.Equal("\"[Ordine] = '\" & [Numero] & \"'\"", (string)campoRighe.Element("Text"));
			Assert.Equal("Articolo", Testo(Report(impostazioni, "Righe"), "Articolo"));
		}

		[Fact]
		public void EsportazioniInTuttiIFormatiEImmaginiDellePagine()
		{
			ValoreStampa vs = Tabulato(Vendite(), Subtotale("Importo", FAggregazioneSubTot.Somma));
			// Stream-returning overload; the PDF is read back with PdfPig to find non-ASCII text
			// and the Nord subtotal, formatted with the current culture.
			byte[] pdf = ((MemoryStream)ValoreStampa.EsportaLayout(vs, TipoEsportazione.PDF, Lingua.it)).ToArray();
			Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
			using (PdfDocument documento = PdfDocument.Open(pdf))
			{
				string pagina = documento.GetPage(1).Text;
				Assert.Contains("Città", pagina);
				Assert.Contains(6.25m.ToString("N"), pagina);
			}

			// gruppi nell'ordine delle righe (senza ordinamento), subtotali in fondo al gruppo, totale in fondo
			string testo = Esporta(vs, TipoEsportazione.Testo);
			// Each data row is written as one text line holding all of its fields.
			Assert.Contains(testo.Split('\n'), r => r.Contains("Nord") && r.Contains("Penna") && r.Contains(2.5m.ToString("N")));
			// Positions must ascend: title, header, the rows in table order, the Nord subtotal
			// 6.25, the grand total 7.50, then the page footer; the next assert rules out missing
			// strings, since -1 would otherwise sort first.
			int[] posizioni = { testo.IndexOf("Vendite"), testo.IndexOf("Zona"), testo.IndexOf("Gomma"), testo.IndexOf("Penna"),
				testo.IndexOf("Città"), testo.IndexOf(6.25m.ToString("N")), testo.IndexOf(7.5m.ToString("N")), testo.IndexOf("Pagina 1 di 1") };
			Assert.Equal(posizioni.OrderBy(p => p), posizioni);
			Assert.DoesNotContain(-1, posizioni);

			Assert.Contains("<td>Città</td>", Esporta(vs, TipoEsportazione.HTML));
			Assert.Contains("<td>Città</td>", Esporta(vs, TipoEsportazione.HTMLPaged));
			// The HTMLDrillDown stream is read with no rewind, so it must come back positioned at
			// its start.
			Assert.Contains("<td>Città</td>", new StreamReader(ValoreStampa.EsportaLayout(vs, TipoEsportazione.HTMLDrillDown, Lingua.it)).ReadToEnd());
			// HtmlFilter: il flusso torna posizionato in fondo
			Assert.Contains("<td>Città</td>", Encoding.UTF8.GetString(((MemoryStream)ValoreStampa.EsportaLayout(vs, TipoEsportazione.HTMLInterpretato, Lingua.it)).ToArray()));
			using (Image tiff = Image.FromStream(ValoreStampa.EsportaLayout(vs, TipoEsportazione.TIFF, Lingua.it)))
			{
				Assert.Equal(ImageFormat.Tiff, tiff.RawFormat);
			}
			// Excel: righe della resa, un campo per cella, numeri come numeri (righe, subtotale di Nord, totale)
			Action<IWorkbook, string> foglio = (cartella, nome) =>
			{
				ISheet righe = cartella.GetSheet(nome);
				// Numeric cells become doubles and all others strings, so finding 2.5 as a double
				// shows that amounts are written as numbers.
				object[][] celle = Enumerable.Range(0, righe.LastRowNum + 1).Select(righe.GetRow).Where(r => r != null)
					.Select(r => r.Cells.Select(c => c.CellType == CellType.Numeric ? (object)c.NumericCellValue : c.StringCellValue).ToArray()).ToArray();
				Assert.Contains(celle, r => r.Contains("Penna") && r.Contains(2.5));
				Assert.Contains(celle, r => r.Contains(6.25));
				Assert.Contains(celle, r => r.Contains(7.5));
			};
			// The file overload writes the legacy .xls format, read with HSSFWorkbook;
			// EsportaExcel then writes the same content into a sheet with the given name.
			string xls = Path.GetTempFileName();
			ValoreStampa.EsportaLayout(xls, vs, TipoEsportazione.Excel);
			using (FileStream file = File.OpenRead(xls))
				foglio(new HSSFWorkbook(file), "Vendite");
			ValoreStampa.EsportaExcel(xls, vs, "Foglio");
			using (FileStream file = File.OpenRead(xls))
				foglio(new HSSFWorkbook(file), "Foglio");
			// Excel2007 returns a stream in .xlsx format, read with XSSFWorkbook.
			foglio(new XSSFWorkbook(ValoreStampa.EsportaLayout(vs, TipoEsportazione.Excel2007, Lingua.it)), "Vendite");

			// The overload with only the value renders the pages to images; three rows fit on one
			// page.
			ReportImages immagini = ValoreStampa.EsportaLayout(vs);
			Assert.Equal(1, immagini.Count);
			// GetImage scales to the requested width of 400 pixels; a portrait page is taller than
			// it is wide, and at least one dark pixel shows that something was drawn.
			using (Bitmap pagina = new Bitmap(Image.FromStream(immagini.GetImage(0, ImageFormat.Png, 400))))
			{
				Assert.Equal(400, pagina.Width);
				Assert.True(pagina.Height > pagina.Width);
				Assert.Contains(Enumerable.Range(0, 400 * pagina.Height), i => pagina.GetPixel(i % 400, i / 400).GetBrightness() < 0.5);
			}
			Assert.Single(immagini.GetImages().Cast<Image>());
		}

		[Fact]
		public void MasterDetailEsportaPerOgniTestataLeSueRighe()
		{
			// Each order header is followed only by its own lines: Matita follows Penna under
			// Mario although it is the third detail row, and Gomma appears only once.
			string testo = Esporta(Ordini(), TipoEsportazione.Testo);
			int[] posizioni = { testo.IndexOf("Mario"), testo.IndexOf("Penna"), testo.IndexOf("Matita"), testo.IndexOf("Luigi"), testo.IndexOf("Gomma") };
			Assert.Equal(posizioni.OrderBy(p => p), posizioni);
			Assert.DoesNotContain(-1, posizioni);
			Assert.Equal(testo.IndexOf("Gomma"), testo.LastIndexOf("Gomma"));
		}

		[Fact]
		public void SubtotalePercentualeNonRiusaLaFormulaPrecedente()
		{
			// A Percentuale subtotal on Quantita produces no SubTot field, so only the Importo sum
			// fields appear, SubTot0 among them.
			XElement report = Report(Tabulato(Vendite(), Subtotale("Importo", FAggregazioneSubTot.Somma), Subtotale("Quantita", FAggregazioneSubTot.Percentuale)).Impostazioni, "Vendite");
			string[] subtotali = report.Descendants("Field").Select(f => (string)f.Element("Name")).Where(n => n.StartsWith("SubTot")).ToArray();
			Assert.Equal(new[] { "SubTotGenImporto", "SubTot0" }, subtotali);
		}

		[Fact]
		public void PiuPagineNumerateConIntestazioneRipetuta()
		{
			// 120 rows overflow one page; the text export separates pages with form feeds, and the
			// image export yields one image per page.
			ValoreStampa vs = Tabulato(Vendite(120));
			string[] pagine = Esporta(vs, TipoEsportazione.Testo).Split('\f');
			Assert.True(pagine.Length > 1);
			Assert.All(pagine, p => Assert.Contains("Articolo", p));
			Assert.Contains("Pagina 2 di " + pagine.Length, pagine[1]);
			Assert.Equal(pagine.Length, ValoreStampa.EsportaLayout(vs).Count);
		}

		[Fact]
		public void LayoutModificatoConLinqSiRilegge()
		{
			ValoreStampa vs = Ordini();
			// il master perde il campo del sottoreport se il report di dettaglio manca
			XDocument senzaDettaglio = XDocument.Parse(vs.Impostazioni);
			// With the detail report removed, ControllaImpostazioni is expected to drop the
			// master's Subreport field that pointed to it.
			senzaDettaglio.Root.Elements("Report").Single(r => (string)r.Element("Name") == "Righe").Remove();
			Assert.DoesNotContain("<Subreport>", ValoreStampa.ControllaImpostazioni(senzaDettaglio.ToString()));

			DataTable tabella = Vendite();
			string impostazioni = Tabulato(tabella).Impostazioni;
			// Only the named sections stay visible: the document header and page footer become
			// hidden and the page header stays, so the export has rows but no page-number text.
			string espanso = ValoreStampa.EspandiSezioneLayout(impostazioni, "Dettagli", "Intestazione pagina");
			XElement[] sezioni = Report(espanso, "Vendite").Element("Sections").Elements("Section").ToArray();
			Assert.Equal(new[] { "False", "False" }, sezioni.Where(s => (string)s.Element("Name") == "Intestazione documento" || (string)s.Element("Name") == "Piè di pagina").Select(s => (string)s.Element("Visible")));
			Assert.Equal("True", (string)sezioni.Single(s => (string)s.Element("Name") == "Intestazione pagina").Element("Visible"));
			string testo = new StreamReader(ValoreStampa.EsportaLayout(string.Empty, espanso, tabella, TipoEsportazione.Testo)).ReadToEnd();
			Assert.Contains("Penna", testo);
			Assert.DoesNotContain("Pagina 1", testo);

			// The export of the reduced layout keeps the Articolo values but loses the Zona
			// values.
			string ridotto = ValoreStampa.RimuoviCampiLayout(impostazioni, TipoMantenimentoCampiLayout.Nessuno, "Articolo");
			testo = new StreamReader(ValoreStampa.EsportaLayout(string.Empty, ridotto, tabella, TipoEsportazione.Testo)).ReadToEnd();
			Assert.Contains("Penna", testo);
			Assert.DoesNotContain("Nord", testo);
		}

		[Fact]
		public void ErroriDiEsportazione()
		{
			// A null value, a ValoreStampa whose layout was never created, a definition without
			// any Report element, and a master-detail with no detail list all raise
			// ErroreInternoApplicazione.
			Assert.Throws<ErroreInternoApplicazione>(() => ValoreStampa.EsportaLayout(null, TipoEsportazione.PDF, Lingua.it));
			Assert.Throws<ErroreInternoApplicazione>(() => ValoreStampa.EsportaLayout(string.Empty, new ValoreStampa(Vendite(), null, null, "Vendite"), TipoEsportazione.Testo));
			Assert.Throws<ErroreInternoApplicazione>(() => ValoreStampa.EsportaLayout(string.Empty, "<Reports />", Vendite(), TipoEsportazione.Testo));
			DataTable unaRiga = Vendite(1);
			Assert.Throws<ErroreInternoApplicazione>(() => new ValoreStampa(TipoStampa.DettaglioMultiplo, new TableFacade(unaRiga), null, null));
		}
	}
}
