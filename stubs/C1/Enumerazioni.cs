// Sostituto di ComponentOne C1Report (libreria di terze parti, non disponibile): enumerazioni.
// La resa che le interpreta è in Resa.cs.
// Dove il valore 0 avrebbe un effetto visibile (linea obliqua, bordo, interruzione di pagina) c'è un primo valore neutro.
namespace C1.C1Report
{
	public enum SectionTypeEnum
	{
		Detail,
		Header,
		Footer,
		PageHeader,
		PageFooter
	}

	public enum FieldAlignEnum
	{
		/// <summary>Testo a sinistra, numeri a destra</summary>
		General,
		LeftCenter,
		LeftBottom,
		CenterCenter,
		RightCenter,
		RightBottom
	}

	public enum LineSlantEnum
	{
		/// <summary>Il campo non è una linea</summary>
		NoSlant,
		BackSlant
	}

	public enum BorderStyleEnum
	{
		/// <summary>Nessun bordo</summary>
		Transparent,
		Solid
	}

	public enum AnchorEnum
	{
		None,
		Left,
		Right
	}

	public enum ForcePageBreakEnum
	{
		None,
		After
	}

	public enum SortEnum
	{
		NoSort,
		Ascending,
		Descending
	}

	public enum OrientationEnum
	{
		Portrait,
		Landscape
	}

	/// <summary>
	/// Formati di esportazione. Il codice usa due grafie (quella del prodotto, es. HTML, e un'altra, es. Html):
	/// sono sinonimi con lo stesso valore, così i confronti (es. fmt == HTML) valgono per entrambe.
	/// </summary>
	public enum FileFormatEnum
	{
		Text,
		Xls,
		Excel = Xls,
		Xlsx,
		OpenXml = Xlsx,
		Pdf,
		PDF = Pdf,
		PDFEmbedFonts,
		Html,
		HTML = Html,
		DrilldownViewer,
		HTMLDrillDown = DrilldownViewer,
		PagedViewer,
		HTMLPaged = PagedViewer,
		Rtf,
		RTF = Rtf,
		Tiff,
		TIFF = Tiff
	}
}
