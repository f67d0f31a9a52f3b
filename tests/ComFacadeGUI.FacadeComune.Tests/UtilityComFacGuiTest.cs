/*
 * Checks two UtilityComFacGui helpers: TroncaFileLog, which by these assertions leaves a file
 * under the limit unchanged, cuts an oversized one to its second half and deletes the file at
 * limit zero; and ConfiguraCanaleClient rejecting URL schemes.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	public class UtilityComFacGuiTest
	{
		[Fact]
		public void TroncaFileLogTieneLaSecondaMetaOCancellaConDimensioneZero()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "PRIMA-META" + "SECONDA-ME");
			UtilityComFacGui.TroncaFileLog(path, 100);
			Assert.Equal("PRIMA-METASECONDA-ME", File.ReadAllText(path));

			// The 20-character file exceeds 5, so only its last 10 characters remain and no .old
			// copy is left.
			UtilityComFacGui.TroncaFileLog(path, 5);
			Assert.Equal("SECONDA-ME", File.ReadAllText(path));
			Assert.False(File.Exists(path + ".old"));

			UtilityComFacGui.TroncaFileLog(path, 0);
			Assert.False(File.Exists(path));
		}

		[Fact]
		public void ConfiguraCanaleClientRifiutaProtocolliNonPrevisti()
		{
			Assert.Throws<frwsys.ErroreClient>(() => UtilityComFacGui.ConfiguraCanaleClient("ftp://127.0.0.1:1/BrokerFacade", false));
			Assert.Throws<frwsys.ErroreInterno>(() => UtilityComFacGui.ConfiguraCanaleClient("ghttp://127.0.0.1:1/BrokerFacade", false));
		}
	}
}
