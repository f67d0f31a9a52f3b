using System.Text;
using frwsys;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Valore del campo file (CONTROLLOFILE): controlli sul file e suo trasporto
	/// </summary>
	public class ValoreCFTest
	{
		private static ValoreCF Viaggia(ValoreCF valore)
		{
			// Serializing and deserializing reproduces what remoting delivers.
			return (ValoreCF)Utility.DeserializzaOggetto(Utility.SerializzaOggetto(valore));
		}

		[Fact]
		public void IlFileViaggiaSoloSeRichiestoEDalloStreamTornaIntero()
		{
			byte[] contenuto = Encoding.UTF8.GetBytes("nome;importo\nmario;12,50");
			ValoreCF valore = new ValoreCF("listino.csv", contenuto, Encoding.UTF8, ValoreCF.EnumTipoFile.Testo, 1024, "csv|txt");

			// in remoting i byte viaggiano una sola volta e solo quando è chiesto l'invio
			ValoreCF senzaFile = Viaggia(valore);
			// Without InviaFile only name and extensions travel.
			Assert.Empty(senzaFile.File);
			Assert.Equal("listino.csv", senzaFile.NomeFile);
			Assert.Equal("csv|txt", senzaFile.Estensioni);
			valore.InviaFile = true;
			Assert.Equal(contenuto, Viaggia(valore).File);
			// Serializing resets InviaFile, so the bytes travel once per request.
			Assert.False(valore.InviaFile);

			// lo stream porta sempre il file e lascia com'era la richiesta di invio
			ValoreCF letto = ValoreCF.CreaDaStream(valore.GetStream());
			Assert.Equal(contenuto, letto.File);
			Assert.Equal(Encoding.UTF8, letto.CodificaFileTesto);
			Assert.Equal(ValoreCF.EnumTipoFile.Testo, letto.TipoFile);
			Assert.False(letto.InviaFile);
			Assert.False(valore.InviaFile);
		}

		[Fact]
		public void RifiutaFileTroppoGrandiEdEstensioniNegate()
		{
			// The limit is inclusive: 11 bytes over 10 fail, exactly 10 pass.
			Assert.Throws<ErroreDimFileAllegato>(() => new ValoreCF("a.pdf", new byte[11], 10, "pdf"));
			Assert.Equal(10, new ValoreCF("a.pdf", new byte[10], 10, "pdf").File.Length);
			// lista predefinita, senza distinzione di maiuscole
			Assert.Throws<ErroreFileNonAccettato>(() => new ValoreCF("setup.EXE", new byte[1], 10, null));
			// The fifth argument replaces the list of refused extensions.
			Assert.Throws<ErroreFileNonAccettato>(() => new ValoreCF("a.pdf", new byte[1], 10, null, "doc|pdf"));
			Assert.Equal("setup.exe", new ValoreCF("setup.exe", new byte[1], 10, null, "").NomeFile);
		}
	}
}
