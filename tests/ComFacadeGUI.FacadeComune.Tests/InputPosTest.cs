using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Testo digitato sul tastierino POS: numero, numero negativo, percentuale o lista di numeri
	/// </summary>
	public class InputPosTest
	{
		[Fact]
		public void InputPosClassificaERestituisceIlValoreDigitato()
		{
			// Surrounding spaces are ignored, and the comma is the decimal separator.
			Assert.Equal(12.5m, new ValoreInputPos(" 12,5 ").GetNumeroPositivo());
			Assert.Equal(-3m, new ValoreInputPos("-3").GetNumeroNegativo());
			Assert.Equal(10m, new ValoreInputPos("10%").GetPercentuale());
			// '+' splits the list, and the order of the numbers is kept.
			Assert.Equal(new List<decimal> { 10m, 5m, 2.5m }, new ValoreInputPos("10+5+2,5").GetNumeriConcatenati());
		}

		[Fact]
		public void LetturaDiUnTipoDiversoOTestoNonNumericoSonoRifiutati()
		{
			ValoreInputPos percentuale = new ValoreInputPos("10%");
			// A value of one kind cannot be read as another kind.
			Assert.Throws<frwsys.ErroreInternoApplicazione>(() => percentuale.GetNumeroPositivo());
			Assert.Throws<frwsys.ErroreInternoApplicazione>(() => percentuale.GetNumeriConcatenati());

			ValoreInputPos nonValido = new ValoreInputPos("12a");
			Assert.Equal(frwsys.TipoSconto.TipoValoreSconto.NonValido, nonValido.Tipo);
			Assert.Throws<frwsys.ErroreInternoApplicazione>(() => nonValido.GetNumeroPositivo());
		}

		[Fact]
		public void SeparatoreDecimaleDellaCulturaCorrenteDiventaQuelloDelFramework()
		{
			// il tastierino scrive col separatore della cultura corrente (qui personalizzata),
			// il framework legge col separatore della sua cultura (it-IT, la virgola)
			CultureInfo originale = Thread.CurrentThread.CurrentCulture;
			CultureInfo tastierino = (CultureInfo)new CultureInfo("it-IT").Clone();
			// A separator that is neither a comma nor a dot, so the test cannot pass by chance
			// with either.
			tastierino.NumberFormat.NumberDecimalSeparator = "\u066B";
			try
			{
				Thread.CurrentThread.CurrentCulture = tastierino;
				ValoreInputPos valore = new ValoreInputPos("12\u066B5");
				Assert.Equal(12.5m, valore.GetNumeroPositivo());
			}
			finally
			{
				// Restores the culture so that later tests on this thread do not read with the
				// custom one.
				Thread.CurrentThread.CurrentCulture = originale;
			}
		}
	}
}
