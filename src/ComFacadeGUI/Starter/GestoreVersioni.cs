/*
 * Serves a remote auto-update endpoint for client installations: it lists the files of a
 * repository folder with their file versions, and packs requested files into an in-memory zip that
 * is returned as a byte array. The repository folder comes from application settings, or in live
 * mode from the data-center parameters. In that case a NetworkConnection built from the repository
 * credentials is held open while the folder is read and disposed in each method's finally. Both
 * download methods first check a login that was RSA-encrypted with this instance's public key,
 * re-encrypted for the broker. A caller must therefore fetch GetChiavePubblica from the same
 * instance before encrypting its login.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Diagnostics;
using frwsys;
using frwsys.Predesk;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using ComFacadeGUI.FacadeComune;
using ComFacadeGUI.FacadeComune.Protocollo;

namespace ComFacadeGUI.Starter
{
    //CLIENT START
    public sealed class GestoreVersioni : MarshalByRefObject, IGestoreVersioni
    {
        /// <summary>
        /// Key pair created once in the constructor; because the lease never expires, the same key
        /// decrypts every login sent to this instance for its whole lifetime.
        /// </summary>
        RSACryptoServiceProvider mRsa;

        public GestoreVersioni()
        {
            try
            {
                // Construction fails early when the broker reports an error, so later
                // VerificaLogin calls have a reachable broker at least at startup.
                BrokerFacade bFacade = new BrokerFacade(true);
                if (bFacade.Errore != string.Empty)
                    throw new Exception(bFacade.Errore);
            }
            catch (Exception ex)
            {
                // Every failure, including a broker error, surfaces as a plain Exception carrying
                // the full inner text after the "AutoUpdate client: " prefix.
                throw new Exception("AutoUpdate client: " + ex.ToString());
            }

            try
            {
                // If the provider cannot be created with the default key container, creation is
                // retried with the machine key store, so a fresh key pair is still produced.
                mRsa = new RSACryptoServiceProvider();
            }
            catch
            {
                CspParameters cspParams = new CspParameters();
                cspParams.Flags = CspProviderFlags.UseMachineKeyStore;
                mRsa = new RSACryptoServiceProvider(cspParams);
            }
        }


        #region IGestoreVersioni Members
        /// <summary>
        /// Returning null gives the remoted object an infinite lease, which keeps mRsa and its key
        /// pair alive between calls.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Returns the same fixed string whatever message is passed.
        /// </summary>
        public string GetMessaggioBenvenuto(string messaggio)
        {
            return @"RISPOSTA MESSAGGIO BENVENUTO ORBITA FRW";
        }

        /// <summary>
        /// Builds a table keyed by path relative to the client folder: top-level files, plus files
        /// exactly one subdirectory deep; deeper levels are not scanned.
        /// </summary>
        public Hashtable GetVersioniClient(Version versioneStart)
        {
            NetworkConnection mNetConn = null;

            try
            {
                string dirDataCenter = string.Empty;

                //se ho attivata la ripartenza con disco mappato, uso questa
                dirDataCenter = ImpostazioniApplicazione.CartellaClient;

                // Live mode replaces the configured folder with the repository server path from
                // the data-center parameters.
                if (ImpostazioniApplicazione.IsLive)
                {
                    DTODataCenter oDtoDataCenter = SessioneLive.GetParDataCenter();
                    if (!string.IsNullOrEmpty(oDtoDataCenter.RepoUser))
                    {
                        // Created only when a repository user is configured; otherwise the folder
                        // is read with the process's own identity.
                        mNetConn = new NetworkConnection(oDtoDataCenter.RepoServer, new NetworkCredential(oDtoDataCenter.RepoUser, oDtoDataCenter.RepoPwd));
                    }
                    dirDataCenter = oDtoDataCenter.RepoServer;
                }

                Hashtable htVersioni = new Hashtable();
                // Root files are keyed by bare name, e.g. "a.dll"; a file in subfolder "Plugins"
                // is keyed "Plugins\b.dll".
                GetVersioniClient(dirDataCenter, string.Empty, htVersioni);
                foreach (string oSubDir in Directory.GetDirectories(dirDataCenter))
                    GetVersioniClient(dirDataCenter, Path.GetFileName(oSubDir), htVersioni);

                return htVersioni;
            }
            catch (Exception ex)
            {
                throw new Exception("AutoUpdate client: " + ex.ToString());
            }
            finally
            {
                if (mNetConn != null)
                    mNetConn.Dispose();
            }
        }

        /// <summary>
        /// Adds one entry per file in baseDir or baseDir\subDir, with a Version or null;
        /// Hashtable.Add throws if a key is already present, which aborts the whole listing.
        /// </summary>
        private void GetVersioniClient(string baseDir, string subDir, Hashtable versioni)
        {
            string fullDir = baseDir;
            if (!(string.IsNullOrEmpty(subDir)))
                fullDir = Path.Combine(fullDir, subDir);

            Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "Pre GetFiles");
            string[] fileNames = Directory.GetFiles(fullDir);
            Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "Post GetFiles");

            foreach (string uri in fileNames)
            {
                Version versioneFileServer = null;

                try
                {
                    //leggo la versione della dll e la memorizzo tra i parametri
                    if ((uri.IndexOf(".dll") > -1 && (uri.IndexOf(".dll") + 4) == uri.Length) || (uri.IndexOf(".exe") > -1 && (uri.IndexOf(".exe") + 4) == uri.Length))
                        versioneFileServer = new Version((FileVersionInfo.GetVersionInfo(uri).FileVersion));

                    else
                        versioneFileServer = null;
                }
                catch
                {
                    // A missing or non-numeric FileVersion makes the Version constructor throw;
                    // the file is still listed, with a null version.
                    versioneFileServer = null;
                }
                finally
                {
                    // Running in finally means every file, versioned or not, gets an entry;
                    // subfolder keys always use a backslash so they match the names clients send
                    // back.
                    string file = Path.GetFileName(uri);
                    if (string.IsNullOrEmpty(subDir))
                        versioni.Add(file, versioneFileServer);
                    else
                        versioni.Add(subDir + @"\" + file, versioneFileServer);
                }
            }
        }

        /// <summary>
        /// Uses PKCS#1 v1.5 padding (OAEP off) and decodes the plaintext as UTF-16, so the client
        /// must encrypt UTF-16 bytes with the key from GetChiavePubblica.
        /// </summary>
        private string DecriptaMessaggio(byte[] messaggio)
        {
            UnicodeEncoding ByteConverter = new UnicodeEncoding();
            byte[] bytAppoggio = mRsa.Decrypt(messaggio, false);
            return ByteConverter.GetString(bytAppoggio);
        }

        /// <summary>
        /// Splits the decrypted text at the first occurrence of the separator literal: "name" +
        /// separator + "pw" gives name and "pw"; with no separator the whole text becomes the name
        /// and the password is empty.
        /// </summary>
        private void DecriptaLogin(byte[] datiLogin, out string nome, out string password)
        {
            string tmp = DecriptaMessaggio(datiLogin);
            int indiceSeparatore = tmp.IndexOf(@"1%&6ym!-");
            if (indiceSeparatore == -1)
            {
                nome = tmp;
                password = string.Empty;
            }
            else
            {
                nome = tmp.Substring(0, indiceSeparatore);
                password = tmp.Substring(indiceSeparatore + @"1%&6ym!-".Length);
            }
        }

        /// <summary>
        /// Verifica utente e password presso il broker del server (dati di login cifrati di nuovo con la sua chiave):
        /// i file vengono dati solo a un utente riconosciuto
        /// </summary>
        private void VerificaLogin(byte[] login)
        {
            BrokerFacade bFacade = new BrokerFacade(true);
            // The plaintext login is re-encrypted with the broker's own public key, so the broker
            // receives it in the form its ServiceLogin expects.
            DatiLogin datiLogin = new DatiLogin(UtilityStarter.CriptaMessaggio((RSAParameters)bFacade.GetChiavePubblica(), DecriptaMessaggio(login)));
            if (bFacade.ServiceLogin(datiLogin, "GestoreVersioni") == null)
                throw new Exception("utente o password errati");
        }

        /// <summary>
        /// Verifies the login before touching the repository, then zips the requested files, each
        /// given by its relative name as listed by GetVersioniClient.
        /// </summary>
        public byte[] GetAssemblyClient(byte[] login, IList fileRichiesti)
        {
            NetworkConnection mNetConn = null;

            try
            {
                VerificaLogin(login);
                string dirDataCenter = string.Empty;

                //se ho attivata la ripartenza con disco mappato, uso questa
                dirDataCenter = ImpostazioniApplicazione.CartellaClient;

                if (ImpostazioniApplicazione.IsLive)
                {
                    DTODataCenter oDtoDataCenter = SessioneLive.GetParDataCenter();
                    if (!string.IsNullOrEmpty(oDtoDataCenter.RepoUser))
                    {
                        mNetConn = new NetworkConnection(oDtoDataCenter.RepoServer, new NetworkCredential(oDtoDataCenter.RepoUser, oDtoDataCenter.RepoPwd));
                    }
                    dirDataCenter = oDtoDataCenter.RepoServer;
                }

                Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClient 1");

                MemoryStream ms = new MemoryStream();

                ZipOutputStream s = new ZipOutputStream(ms); //choose the compression algo
                s.SetLevel(ICSharpCode.SharpZipLib.Zip.Compression.Deflater.DEFAULT_COMPRESSION);

                byte[] data = null;
                foreach (string fileName in fileRichiesti)
                {
                    // Backslash keys from the listing are converted to the platform separator
                    // before being joined to the repository folder.
                    string fullFileName = Path.Combine(dirDataCenter, fileName.Replace('\\', Path.DirectorySeparatorChar));
                    // Rejects any name that resolves outside the repository, e.g. "..\other\a.dll"
                    // or a rooted path, which Path.Combine would return unchanged.
                    if (!IsInCartella(dirDataCenter, fullFileName))
                        throw new Exception("AutoUpdate client: il client ha richiesto un file non valido");
                    if (!(File.Exists(fullFileName)))
                        throw new Exception("AutoUpdate client: il client ha richiesto un file non presente");

                    Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClient 2");
                    using (FileStream fs = File.Open(fullFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClient 3");
                        // The whole file is buffered in memory before it is written to the
                        // archive.
                        data = new byte[fs.Length];
                        fs.Read(data, 0, data.Length);
                    }

                    Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClient 4");
                    // The entry keeps the name exactly as requested, so the client can match each
                    // entry to the key it asked for.
                    ZipEntry entry = new ZipEntry(fileName);

                    s.PutNextEntry(entry);
                    Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClient 5");
                    s.Write(data, 0, data.Length);
                    Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClient 6");
                }
                // Finish writes the zip's closing records while the memory stream stays open, so
                // its bytes can be copied out before Close; an empty request list still yields a
                // valid empty archive.
                s.Finish();
                Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClient 7");
                data = new byte[ms.Length];

                // Rewinds to the start, since the stream position sits at the end after writing.
                ms.Position = 0;
                ms.Read(data, 0, data.Length);

                Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClient 8");
                s.Close();

                return data;
            }
            catch (Exception ex)
            {
                throw new Exception("AutoUpdate client: " + ex.ToString());
            }
            finally
            {
                if (mNetConn != null)
                    mNetConn.Dispose();
            }
        }

        /// <summary>
        /// True only when fullFileName, after normalization, lies strictly inside baseDir; the
        /// comparison ignores case.
        /// </summary>
        private static bool IsInCartella(string baseDir, string fullFileName)
        {
            // A trailing separator is forced so that "C:\repo" does not count as a prefix of
            // "C:\repo2\a.dll"; GetFullPath also resolves ".." segments before the comparison.
            string baseFull = Path.GetFullPath(baseDir + Path.DirectorySeparatorChar);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            string fileFull = Path.GetFullPath(fullFileName);
            // The length test excludes the base folder itself; e.g. with base "C:\repo\",
            // "C:\repo\..\repo2\a.dll" becomes "C:\repo2\a.dll" and fails the prefix test.
            return fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase) && fileFull.Length > baseFull.Length;
        }

        public RSAParameters GetChiavePubblica()
        {
            // Exports only the modulus and exponent; the private part stays inside mRsa.
            return mRsa.ExportParameters(false);
        }

        /// <summary>
        /// Same listing as GetVersioniClient, applied to the starter's folder.
        /// </summary>
        public Hashtable GetVersioniClientStart(Version versioneStart)
        {
            NetworkConnection mNetConn = null;

            try
            {
                //se ho attivata la ripartenza con disco mappato, uso questa
                string dirDataCenter = ImpostazioniApplicazione.CartellaClientStart;

                if (ImpostazioniApplicazione.IsLive)
                {
                    DTODataCenter oDtoDataCenter = SessioneLive.GetParDataCenter();
                    if (!string.IsNullOrEmpty(oDtoDataCenter.RepoUser))
                    {
                        mNetConn = new NetworkConnection(oDtoDataCenter.RepoServer, new NetworkCredential(oDtoDataCenter.RepoUser, oDtoDataCenter.RepoPwd));
                    }
                    // "Start" is appended with no separator, e.g. "\\srv\repo" becomes
                    // "\\srv\repoStart".
                    dirDataCenter = oDtoDataCenter.RepoServer + @"Start";
                }

                Hashtable htVersioni = new Hashtable();

                //Versione repo
                Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetVersioniClientStart 0.1");
                GetVersioniClient(dirDataCenter, string.Empty, htVersioni);
                Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetVersioniClientStart 0.2");
                //ciclo le sottocartelle 
                string[] subDirectories = Directory.GetDirectories(dirDataCenter);
                Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetVersioniClientStart 0.3");
                foreach (string oSubDir in subDirectories)
                    GetVersioniClient(dirDataCenter, Path.GetFileName(oSubDir), htVersioni);

                Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetVersioniClientStart 0.4");
                return htVersioni;
            }
            catch (Exception ex)
            {
                throw new Exception("AutoUpdate client start: " + ex.ToString());
            }
            finally
            {
                if (mNetConn != null)
                    mNetConn.Dispose();
            }
        }

        /// <summary>
        /// Unlike GetAssemblyClient, the client chooses no files: every top-level file of the
        /// starter folder is zipped, and subfolders are not read.
        /// </summary>
        public byte[] GetAssemblyClientStart(byte[] login)
        {
            NetworkConnection mNetConn = null;

            try
            {
                VerificaLogin(login);
                //se ho attivata la ripartenza con disco mappato, uso questa
                string dirDataCenter = ImpostazioniApplicazione.CartellaClientStart;

                if (ImpostazioniApplicazione.IsLive)
                {
                    DTODataCenter oDtoDataCenter = SessioneLive.GetParDataCenter();
                    if (!string.IsNullOrEmpty(oDtoDataCenter.RepoUser))
                    {
                        mNetConn = new NetworkConnection(oDtoDataCenter.RepoServer, new NetworkCredential(oDtoDataCenter.RepoUser, oDtoDataCenter.RepoPwd));
                    }
                    dirDataCenter = oDtoDataCenter.RepoServer + @"Start";
                }

                MemoryStream ms = new MemoryStream();

                ZipOutputStream s = new ZipOutputStream(ms); //definisce il tipo di compressione
                s.SetLevel(ICSharpCode.SharpZipLib.Zip.Compression.Deflater.DEFAULT_COMPRESSION);

                Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClientStart 1");
                string[] filesDaScaricare = Directory.GetFiles(dirDataCenter);
                Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClientStart 2");
                foreach (string uriFileDaDownload in filesDaScaricare)
                {
                    string fullFileName = uriFileDaDownload;

                    // Checked again because a file listed by GetFiles may have been removed before
                    // it is opened.
                    if (!(File.Exists(fullFileName)))
                        throw new Exception("AutoUpdate client start: il client ha richiesto un file non presente");

                    byte[] data;
                    using (FileStream fs = File.Open(fullFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClientStart 3");
                        data = new byte[fs.Length];
                        fs.Read(data, 0, data.Length);
                    }

                    Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClientStart 4");
                    // The entry is named with the path returned by Directory.GetFiles, which
                    // includes the folder, not just the file name.
                    ZipEntry entry = new ZipEntry(uriFileDaDownload);

                    s.PutNextEntry(entry);
                    Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClientStart 5");
                    s.Write(data, 0, data.Length);
                    Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClientStart 6");
                }
                s.Finish();

                byte[] dataCommessa = new byte[ms.Length];

                ms.Position = 0;
                ms.Read(dataCommessa, 0, dataCommessa.Length);

                Trace.WriteLineIf(Diagnostica.traceSwitch.TraceVerbose, "GetAssemblyClientStart 7");
                s.Close();

                return dataCommessa;
            }
            catch (Exception ex)
            {
                throw new Exception("AutoUpdate client: " + ex.ToString());
            }
            finally
            {
                if (mNetConn != null)
                    mNetConn.Dispose();
            }
        }

        /// <summary>
        /// Gathers the live update parameters: a repository base taken from a DNS SRV lookup, plus
        /// version strings from ConfigurazioneLive, combined into one download URL.
        /// </summary>
        public Hashtable GetParametriClientLive()
        {
            NetworkConnection mNetConn = null;

            Hashtable currentVersion = new Hashtable();
            try
            {
                //Calcolo il repository data dal DNS
                string http = nDnsQuery.GetSRVRecords("_http._tcp.repo.updates.example");

                string appRepoVersion = string.Empty;
                string currentAppVersion = string.Empty;
                string startVersion = string.Empty;
                string currentStartVersion = string.Empty;
                string strLiveVersion = string.Empty;

                // Fills the version strings through ref parameters; each starts empty, so any
                // value left unset stays empty in the URL.
                ConfigurazioneLive.GetVersioneClientLive(ref appRepoVersion, ref currentAppVersion, ref startVersion, ref currentStartVersion, ref strLiveVersion);

                // With base "h" and versions "r", "a", "s", the URL becomes "h/r/a/s/".
                http = http + "/" + appRepoVersion + "/" + currentAppVersion + "/" + startVersion + "/";

                // Callers read the keys "Esito", "http", "Applicazione.exe" and "Start.exe"; "OK"
                // marks a complete table.
                currentVersion.Add("Esito", "OK");
                currentVersion.Add("http", http);
                currentVersion.Add("Applicazione.exe", currentAppVersion);
                currentVersion.Add("Start.exe", currentStartVersion);

            }
            catch (Exception ex)
            {
                currentVersion.Add("Esito", "KO");
                // On failure the method throws, so the caller receives the exception rather than
                // the table.
                throw new Exception("GetParametriClientLive client: " + ex.ToString());
            }
            finally
            {
                if (mNetConn != null)
                    mNetConn.Dispose();
            }
            return currentVersion;

        }


        #endregion
    }
}
