/*
 * Starts the server executable as a separate mono process for a test. The constructor copies every
 * DLL from the test output folder, plus the executable, into a new temporary folder. It writes a
 * config file there whose appSettings carry a randomly chosen free port and any extra lines the
 * caller supplies. It then blocks until the process prints its first output line. Dispose kills
 * the process if it is still running and waits for it to end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Avvia il server (ComFacadeGUI.Server.exe) in un altro processo, in una cartella sua con un file di configurazione di prova
	/// </summary>
	public sealed class ServerDiProva : IDisposable
	{
		/// <summary>
		/// Set only in the constructor and ended only by Dispose.
		/// </summary>
		private readonly Process mProcesso;

		public int Porta { get; private set; }
		public string Cartella { get; private set; }

		public ServerDiProva() : this(string.Empty)
		{
		}

		/// <param name="impostazioni">Altre righe di appSettings</param>
		public ServerDiProva(string impostazioni)
		{
			string origine = AppDomain.CurrentDomain.BaseDirectory;
			// The "N" format gives a GUID without dashes, so each instance gets its own folder
			// name under the temp path.
			Cartella = Path.Combine(Path.GetTempPath(), "ComFacadeServer" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Cartella);
			foreach (string file in Directory.GetFiles(origine, "*.dll"))
				File.Copy(file, Path.Combine(Cartella, Path.GetFileName(file)));
			File.Copy(Path.Combine(origine, "ComFacadeGUI.Server.exe"), Path.Combine(Cartella, "ComFacadeGUI.Server.exe"));

			Porta = PortaLibera();
			// {1} is inserted verbatim inside appSettings, so impostazioni must be empty or
			// well-formed add elements, or the config file will not parse.
			File.WriteAllText(Path.Combine(Cartella, "ComFacadeGUI.Server.exe.config"), string.Format(
@"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <appSettings>
    <add key=""CanaleRemoto.Tipo"" value=""Genuine"" />
    <add key=""CanaleRemoto.Porta"" value=""{0}"" />
    <add key=""FileLog"" value=""Server.log"" />
    <add key=""DimensioneMassimaLogFile"" value=""1000000"" />
    <add key=""AssemblyFrwfui"" value=""frwfui.dll"" />
    <add key=""CartellaInstallazione"" value=""."" />
    <add key=""CartellaClient"" value=""Client"" />
    <add key=""CartellaClientStart"" value=""Client/Start"" />
    {1}
  </appSettings>
</configuration>", Porta, impostazioni));

			ProcessStartInfo psi = new ProcessStartInfo("mono", "ComFacadeGUI.Server.exe");
			psi.WorkingDirectory = Cartella;
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			mProcesso = Process.Start(psi);
			// This read blocks until the server writes a line. The start counts as successful only
			// if that line contains the port number; a null line means the process closed its
			// output first.
			string riga = mProcesso.StandardOutput.ReadLine();
			if (riga == null || !riga.Contains(Porta.ToString()))
				throw new InvalidOperationException("Server non avviato: " + riga);
		}

		/// <summary>
		/// Porta libera seguita da un'altra libera (il GestoreVersioni ascolta sulla porta successiva)
		/// </summary>
		private static int PortaLibera()
		{
			Random caso = new Random();
			for (int tentativi = 0; tentativi < 100; tentativi++)
			{
				// Next excludes its upper bound, so ports 20000 to 39999 are tried, and porta + 1
				// is at most 40000.
				int porta = caso.Next(20000, 40000);
				if (IsLibera(porta) && IsLibera(porta + 1))
					return porta;
			}
			throw new InvalidOperationException("Nessuna porta libera");
		}

		private static bool IsLibera(int porta)
		{
			try
			{
				// Binding a loopback listener and stopping it at once probes availability, and a
				// SocketException means the port is held. Another program can still take the port
				// before the server binds it.
				TcpListener ascolto = new TcpListener(IPAddress.Loopback, porta);
				ascolto.Start();
				ascolto.Stop();
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		public void Dispose()
		{
			// WaitForExit(5000) also runs after the process has exited. It returns after at most
			// five seconds and does not throw if the process is still alive.
			if (!mProcesso.HasExited)
				mProcesso.Kill();
			mProcesso.WaitForExit(5000);
		}
	}
}
