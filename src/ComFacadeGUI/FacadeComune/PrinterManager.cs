/*
 * Routes a print request to one of several outputs according to ImpostazioniStampante: plain text
 * lines through GestoreStampantiDriver, a C1Report layout rendered to a printer driver or to a PDF
 * file that can be e-mailed, a customer display, or the fiscal path. Stampa is the entry point. It
 * either runs StampaAsync on the caller's thread or starts it through a delegate's BeginInvoke and
 * returns null at once. Rendered reports are cached by printer name and report title in
 * c1ReportCache under a lock, while semGrafiche and semDisplay allow one graphic print and one
 * display write at a time. When mStampaComodato is set, the MessaggioComodato text is added to
 * text prints and drawn diagonally on graphic pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using C1.C1Report;
using frwsys;
using frwStampe;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Net.Mail;
using System.Net;

namespace ComFacadeGUI.FacadeComune
{
	public partial class PrinterManager
	{
		#region Costanti

		/// <summary>
		/// Substituted for every euro sign in text sent to a printer flagged IsSupportaEscPos, in
		/// both StampaTestuale overloads.
		/// </summary>
		private const string ComandoStampaEuroEscPos = "\u001Bt\u0013Õ";

		private const string ComandoMXRT_StampaDocumento = "STAMPADOCUMENTO";
		private const string ComandoMXRT_ChiusuraGiornaliera = "CHIUSURAGIORNALIERA";
		private const string ComandoMXRT_ApriCassetto = "APRICASSETTO";
		private const string ComandoMXRT_VisualizzaMessaggioDisplay = "VISUALIZZAMESSAGGIODISPLAY";
		private const string ComandoMXRT_GetDispositivo = "GETDISPOSITIVO";

		public const string TagRigaBarcode = "#BARCODE#";
		public const string TagRigaDoppiaAltezza = "#DOPPIAALTEZZA#";
		public const string TagRigaDoppiaLarghezza = "#DOPPIALARGHEZZA#";

		#endregion

		#region Variabili private

		/// <summary>
		/// Language for every MultilinguaAsm message, and for the device classes through
		/// ToLinguaStampe. The constructor overwrites this default.
		/// </summary>
		Lingua mLingua = Lingua.EnglishUSA;
		int mTempoAttesa = 15;
		/// <summary>
		/// Seconds. It is multiplied by 1000, giving a 3000 ms wait on semDisplay.
		/// </summary>
		int mTempoAttesaDisplay = 3;
		string mPathInstallazione = string.Empty;
		bool isDatiScontrinoInviati = false;
		/// <summary>
		/// Set to true by the fiscal printing methods, such as StampaReso, once a command has been
		/// sent to the device.
		/// </summary>
		bool isPrimoComandoInviato = false;
		/// <summary>
		/// When true, text prints receive the message line from AggiungiRigheComodato, and graphic
		/// prints other than Receipt receive the rotated text from pd_PrintPage.
		/// </summary>
		bool mStampaComodato = false;

		#endregion

		#region Metodi pubblici e del Costruttore

		/// <summary>
		/// Only stores the three values. No device is opened until Stampa is called.
		/// </summary>
		public PrinterManager(string pathInstallazione, bool stampaComodato, Lingua lingua)
		{
			mPathInstallazione = pathInstallazione;
			mStampaComodato = stampaComodato;
			mLingua = lingua;
		}

		#endregion

		/// <summary>
		/// Throws ErroreInternoApplicazione when the printer settings are missing. Otherwise it
		/// runs the job now or in the background.
		/// </summary>
		public EsitoStampa Stampa(ValoreStampa valore)
		{
			if (valore.ImpostazioniStampante == null)
			{
				throw new ErroreInternoApplicazione(MultilinguaAsm.GetRisorsa("ErrImpostazioniStampaVuote", mLingua));
			}
			if (valore.StampaAsincrona)
			{
				// BeginInvoke runs StampaAsync on a thread-pool thread. No EndInvoke follows, so
				// the EsitoStampa of that job is not returned, and the caller gets null.
				DelStampaAsync delStampaAsync = new DelStampaAsync(this.StampaAsync);
				delStampaAsync.BeginInvoke(valore,null,null);
				return null;
			}
			else
			{
				return StampaAsync(valore);
			}
		}
		
		#region Method private
		
		/// <summary>
		/// Dispatches on ImpostazioniStampante.Tipo. Only the non-display fiscal case assigns
		/// esitoStampa; every other path, and a null valore, returns null.
		/// </summary>
		private EsitoStampa StampaAsync(ValoreStampa valore)
		{
			EsitoStampa esitoStampa = null;
			if (valore != null)
			{
				ImpostazioniStampante impostazioniStampante = valore.ImpostazioniStampante;
				switch (impostazioniStampante.Tipo)
				{
					case (ImpostazioniStampante.TipoStampante.WindowsDriver):
						// IsStampaPDF takes precedence over StringaDaStampare: when it is set, the
						// layout is rendered to a PDF file and no printer receives anything.
						if (impostazioniStampante.IsStampaPDF)
						{
							
							StampaPDF(valore);
						}
						else
						{
							
							// Ready-made text lines, when present, are printed as text. Otherwise
							// the C1Report layout is rendered through the driver.
							if (valore.StringaDaStampare != null)
							{
								string[] righeDaStampare = valore.StringaDaStampare;
								// The message goes in the middle of the text
								// (StringAlignment.Center), within NumeroColonne.
								if (mStampaComodato)
								{
									righeDaStampare = AggiungiRigheComodato(righeDaStampare, StringAlignment.Center, impostazioniStampante.NumeroColonne, mLingua);
								}
								StampaTestuale(impostazioniStampante.NomeStampante, righeDaStampare, impostazioniStampante.IsSupportaEscPos);
							}
							else
							{
								StampaWindowsDriver(valore, impostazioniStampante.Tipo);
							}
						}
						break;
					case (ImpostazioniStampante.TipoStampante.Receipt):
						
						// Receipt text gets no MessaggioComodato line. It uses the five-argument
						// StampaTestuale with one copy and the ESC/POS command list.
						if (valore.StringaDaStampare != null)
						{
							string[] righeDaStampare = valore.StringaDaStampare;
							StampaTestuale(impostazioniStampante.NomeStampante, righeDaStampare, impostazioniStampante.IsSupportaEscPos, 1, valore.ListaComandiEscPos);
						}
						else
						{
							StampaWindowsDriver(valore,impostazioniStampante.Tipo);
						}
						
						break;
					case (ImpostazioniStampante.TipoStampante.Testuale):
						{
							// Testuale always prints StringaDaStampare as text. NumeroCopie is
							// cast to int to drive the copy loop.
							string[] righeDaStampare = valore.StringaDaStampare;
							if (mStampaComodato)
							{
								righeDaStampare = AggiungiRigheComodato(righeDaStampare, StringAlignment.Center, impostazioniStampante.NumeroColonne, mLingua);
							}
							StampaTestuale(impostazioniStampante.NomeStampante, righeDaStampare, impostazioniStampante.IsSupportaEscPos, (int) valore.ImpostazioniStampante.NumeroCopie, valore.ListaComandiEscPos);
						}
						break;
					case (ImpostazioniStampante.TipoStampante.Fiscale):
						switch (impostazioniStampante.TipoFiscale)
						{
							// Display types are caught before the generic fiscal printing. Both
							// display methods send only the first line of StringaDaStampare.
							case (ImpostazioniStampante.TipoStampanteFiscale.MiniDisplay):
								StampaDisplay(valore.ImpostazioniStampante, valore.StringaDaStampare, valore.ImpostazioniStampante.CaratteriPulisciSchermo, valore.ImpostazioniStampante.DelayCarattereStampa);
								break;
							case (ImpostazioniStampante.TipoStampanteFiscale.DisplayOPOS):
								StampaDisplayOPOS(valore.ImpostazioniStampante, valore.StringaDaStampare);
								break;
							default:
								// Every other fiscal type goes to StampaFiscale, whose EsitoStampa
								// is the one value this method returns.
								esitoStampa = StampaFiscale(valore);
								break;
						}
						break;
					default:
						throw new Exception(string.Format(MultilinguaAsm.GetRisorsa("ErrTipoStampanteNonGestito", mLingua), impostazioniStampante.Tipo.ToString()));
				}
			}
			return esitoStampa;
		}

		/// <summary>
		/// Waits up to mTempoAttesaDisplay seconds for semDisplay; on timeout nothing is shown and
		/// no error is raised. Each call builds a new MiniDisplay, configures its serial port from
		/// impostazioniStampante.Seriale and sends only p[0], so p needs at least one element.
		/// </summary>
		private void StampaDisplay(ImpostazioniStampante impostazioniStampante, string[] p, char[] pulisciSchermo, int? delay)
		{
			//Attendo prima di prendere possesso della risorsa
			if (semDisplay.WaitOne(mTempoAttesaDisplay * 1000, true))
			{
				MiniDisplay miniDisplay = null;
				try
				{
					miniDisplay = new MiniDisplay(impostazioniStampante.NomeStampante, ToLinguaStampe(mLingua));
					// The clear-screen characters and the per-character delay are overridden only
					// when supplied. Otherwise the MiniDisplay values stay.
					if (pulisciSchermo != null && pulisciSchermo.Length > 0)
					{
						miniDisplay.caratteriPulisciSchermo = pulisciSchermo;
					}
					if (delay.HasValue)
					{
						miniDisplay.stampCharDelay = delay.Value;
					}
					((GestoreStampantiPOS)miniDisplay).ImpostaSeriale(impostazioniStampante.Seriale.NomePorta, impostazioniStampante.Seriale.BitPerSecondo, (int)impostazioniStampante.Seriale.BitDiDati, impostazioniStampante.Seriale.Parita, impostazioniStampante.Seriale.BitDiStop, impostazioniStampante.Seriale.ControlloDiFlusso);									
					((GestoreStampantiPOS)miniDisplay).InizioStampa();
					((GestoreStampantiPOS)miniDisplay).StampaComando(p[0]);
					// The return inside try still runs finally, which ends the print and releases
					// semDisplay.
					return;
				}
				catch (Exception ex)
				{
					// Errors are only traced, and a failure while tracing is swallowed too, so a
					// display problem never reaches the caller.
					try
					{
						Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceError, string.Format(MultilinguaAsm.GetRisorsa("ErrStampaDisplay", mLingua), ex.ToString()));
					}
					catch
					{
					}
					return;
				}
				finally
				{
					// The nested try/finally releases semDisplay even if FineStampa throws.
					// FineStampa is skipped when the constructor failed, because miniDisplay is
					// still null.
					try
					{
						if (miniDisplay != null)
						{
							((GestoreStampantiPOS)miniDisplay).FineStampa();
						}
					}
					finally 
					{
						//Liberazione della risorse
						semDisplay.Set();
					}
				 }
			}
		}

		/// <summary>
		/// Same wait-and-release pattern as StampaDisplay, through an OPOSLineDisplay opened with
		/// NomeStampante. Only p[0] is shown, and errors are traced and swallowed.
		/// </summary>
		private void StampaDisplayOPOS(ImpostazioniStampante impostazioniStampante, string[] p)
		{
			//Attendo prima di prendere possesso della risorsa
			if (semDisplay.WaitOne(mTempoAttesaDisplay * 1000, true))
			{
				try
				{
					// A new OPOSLineDisplay is created on every call.
					OPOSLineDisplay opos = new OPOSLineDisplay(impostazioniStampante.NomeStampante);
					opos.VisualizzaMessaggio(p[0]);
					return;
				}
				catch (Exception ex)
				{
					try
					{
						Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceError, string.Format(MultilinguaAsm.GetRisorsa("ErrStampaDisplay", mLingua), ex.ToString()));
					}
					catch
					{
					}
					return;
				}
				finally
				{
					//Liberazione della risorse
					semDisplay.Set();
				}
			}
		}

		/// <summary>
		/// Queries the device state, returns it through stato even when the result is false, and
		/// classifies it with the overload below.
		/// </summary>
		private bool IsStampanteFiscaleOnLine(IStampanteFiscale sf, out Enumerazioni.StatoStampante stato)
		{
			stato = sf.GetStatoStampante();
			return this.IsStampanteFiscaleOnLine(stato);

		}

		/// <summary>
		/// Only InAttesa, Attesa and PresenzaCarta count as online. Every other state gives false.
		/// </summary>
		private bool IsStampanteFiscaleOnLine(Enumerazioni.StatoStampante stato)
		{
			bool isOnline = false;
			if (stato == Enumerazioni.StatoStampante.InAttesa || stato == Enumerazioni.StatoStampante.Attesa || stato == Enumerazioni.StatoStampante.PresenzaCarta)
			{
				isOnline = true;
			}
			return isOnline;
		}

		/// <summary>
		/// Returns the cached entry for chiave, or null when there is none.
		/// </summary>
		private static PrinterManager.PrinterObject GetPrinterObject(string chiave)
		{
			PrinterManager.PrinterObject res = null;
			// The lock on c1ReportCache orders these reads against the replacement in
			// SetPrinterObject.
			lock (c1ReportCache)
			{
				if (c1ReportCache.ContainsKey(chiave))
				{
					res = c1ReportCache[chiave];
				}
			}
			return res;
		}

		
		/// <summary>
		/// Builds a new entry and replaces any existing one with the same key, so the most recent
		/// layout hash wins. Sottoreport is not set here; StampaWindowsDriver fills it on first
		/// use.
		/// </summary>
		private static PrinterManager.PrinterObject SetPrinterObject(string chiave, int hash, XmlDocument doc, C1Report report)
		{
			PrinterManager.PrinterObject res = new PrinterManager.PrinterObject();
			res.HashStampa = hash;
			res.Doc = doc;
			res.Report = report;
			lock (c1ReportCache)
			{
				if (c1ReportCache.ContainsKey(chiave))
				{
					c1ReportCache.Remove(chiave);
				}
				c1ReportCache.Add(chiave, res);
			}
			return res;
		}

		/// <summary>
		/// Builds the XmlDocument and the C1Report from scratch on every call, with no cache and no
		/// semGrafiche wait.
		/// </summary>
		private void StampaWindowsDriverOld(ValoreStampa valore, ImpostazioniStampante.TipoStampante tipoStampante)
		{

			//rimasto al giro precendete
			bool ristampa = false;

			// GetValoreStampaXC1 and ControllaImpostazioni run first, and then valore.Impostazioni
			// is read as the XML layout.
			valore.GetValoreStampaXC1();
			valore.ControllaImpostazioni();
			string layout = valore.Impostazioni;

			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			doc.LoadXml(layout);

			// StretchBarCodesAsImages is set on every report and subreport this class creates.
			C1Report report = new C1Report();
			report.CompatibilityOptions.StretchBarCodesAsImages = true;
			try
			{
				report.Document.DefaultPageSettings.PrinterSettings.PrinterName = valore.ImpostazioniStampante.NomeStampante;
				report.Document.PrinterSettings.PrinterName = valore.ImpostazioniStampante.NomeStampante;
				// When the driver allows fewer copies than NumeroCopie, Copies is set to 1 and the
				// job is sent NumeroCopie times instead. For example, NumeroCopie 3 with
				// MaximumCopies 1 gives three separate jobs of one copy each.
				if (report.Document.PrinterSettings.MaximumCopies < valore.ImpostazioniStampante.NumeroCopie)
				{
					ristampa = true;
					report.Document.PrinterSettings.Copies = 1;
				}
				else
				{
					report.Document.PrinterSettings.Copies = valore.ImpostazioniStampante.NumeroCopie;
				}
			}
			catch (Exception ex)
			{
				// Traces the requested printer name and every installed printer to diagnose a name
				// the system does not know, then throws again.
				try
				{
					Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceError, "ValoreStampa.Stampa stampante: " + valore.ImpostazioniStampante.NomeStampante);
					Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceError, "ValoreStampa.Stampa numero stampanti installate: " + PrinterSettings.InstalledPrinters.Count);
					foreach (string stampaInstallata in PrinterSettings.InstalledPrinters)
					{
						Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceError, "ValoreStampa.Stampa stampante installata: " + stampaInstallata);
					}
				}
				catch
				{
				}
				throw ex;
			}

			// The report named by the header's TitoloStampa is loaded from the layout, and the
			// header table is bound to it.
			report.Load(doc, valore.Testata.TitoloStampa);
			ValoreStampa.ImpostaDataSourceOrdinato(report, valore.Testata.Tabella);
			if (valore.Detail != null)
			{
				for (int i = 0; i < valore.Detail.Count; i++)
				{
					TableFacade detail = (TableFacade)valore.Detail[i];
					// Each detail table is attached as a subreport to the field whose Name equals
					// its TitoloStampa. A detail with no matching field is ignored.
					foreach (Field f in report.Fields)
					{
						if (f.Name == detail.TitoloStampa)
						{
							C1Report sottoreport = new C1Report();
							sottoreport.CompatibilityOptions.StretchBarCodesAsImages = true;
							sottoreport.Document.DefaultPageSettings.PrinterSettings.PrinterName = valore.ImpostazioniStampante.NomeStampante;
							sottoreport.Document.PrinterSettings.PrinterName = valore.ImpostazioniStampante.NomeStampante;
							sottoreport.Load(doc, detail.TitoloStampa);
							ValoreStampa.ImpostaDataSourceOrdinato(sottoreport, detail.Tabella);
							f.Subreport = sottoreport;
							// The field text is a report expression that joins the detail key
							// column with the current master key value. For example,
							// NomeColonnaMaster IdDoc and NomeColonnaChiave Id give "[IdDoc] = '"
							// & [Id] & "'", which for master Id 42 evaluates to [IdDoc] = '42'.
							string condition = string.Format("\"[{0}] = '\" & [{1}] & \"'\"", detail.NomeColonnaMaster, valore.Testata.NomeColonnaChiave);
							f.Text = condition;
						}
					}
				}
			}

			// StandardPrintController sends the pages without showing a print status dialog.
			StandardPrintController standard = new StandardPrintController();
			report.Document.PrintController = standard;

			report.Render();
			GestoreStampantiDriver gsd = new GestoreStampantiDriver(valore.ImpostazioniStampante.NomeStampante, ToLinguaStampe(mLingua));
			PrintDocument pd = report.Document;
			try
			{
				if (mStampaComodato && tipoStampante != ImpostazioniStampante.TipoStampante.Receipt)
				{
					// The watermark handler is attached only for the loan message, and never for
					// Receipt printers.
					pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
				}
				// One pass normally. NumeroCopie passes when the driver could not take the full
				// copy count.
				int nCopie = 1;
				if (ristampa)
				{
					nCopie = valore.ImpostazioniStampante.NumeroCopie;
				}
				for (int i = 0; i < nCopie; i++)
				{
					if (valore.ImpostazioniStampante.TimeoutStampaGrafica != 0)
					{
						gsd.Stampa(pd);
					}
					else
					{
						gsd.Stampa(pd, valore.ImpostazioniStampante.TimeoutStampaGrafica);
					}
				}

			}
			finally
			{
				// Removing a handler that was never added is a no-op for events, so this finally
				// is correct whether or not the watermark was attached.
				pd.PrintPage -= new PrintPageEventHandler(pd_PrintPage);
			}
		}

		/// <summary>
		/// Cached variant used by StampaAsync. It waits up to 90 s for semGrafiche and throws
		/// ErrStampanteOccupata on timeout. It reuses the XmlDocument and C1Report stored under
		/// NomeStampante_TitoloStampa while the layout hash is unchanged. Timings of each step are
		/// appended to tempi.
		/// </summary>
		private void StampaWindowsDriver(ValoreStampa valore, ImpostazioniStampante.TipoStampante tipoStampante)
		{
			StringBuilder tempi = new StringBuilder();
			DateTime prima = DateTime.Now;
			DateTime dopo = DateTime.Now;
			//rimasto al giro precendete
			bool ristampa = false;

			valore.GetValoreStampaXC1();
			valore.ControllaImpostazioni();
			string layout = valore.Impostazioni;

			
			dopo = DateTime.Now;
			tempi.AppendLine("Inizio: " + (dopo - prima).ToString());
			prima = DateTime.Now;
			XmlDocument doc = null;
			C1Report report;
			// For example, printer Cassa1 and title Scontrino give the key Cassa1_Scontrino. The
			// same layout printed on two printers uses two entries.
			string chiavePrinterObject = valore.ImpostazioniStampante.NomeStampante + "_" +  valore.Testata.TitoloStampa;
			// The whole lookup, load, render and print sequence runs inside the wait, so cached
			// report objects are used by one print at a time.
			if (semGrafiche.WaitOne(90000, true))
			{
				try
				{
					PrinterManager.PrinterObject printerObject = GetPrinterObject(chiavePrinterObject);
					int currentLayoutHash = layout.GetHashCode();
					// The entry is rebuilt when it is missing or the layout string's hash differs.
					// A matching hash reuses the stored document and report, and the printer name
					// is not set again because it is part of the key.
					if (printerObject == null || printerObject.HashStampa != currentLayoutHash)
					{
						doc = new XmlDocument();
						doc.PreserveWhitespace = true;
						doc.LoadXml(layout);

						dopo = DateTime.Now;
						tempi.AppendLine("Creazione XMLDoc: " + (dopo - prima).ToString());
						prima = DateTime.Now;

						report = new C1Report();
						dopo = DateTime.Now;
						tempi.AppendLine("Creazione C1Report: " + (dopo - prima).ToString());
						prima = DateTime.Now;

						report.CompatibilityOptions.StretchBarCodesAsImages = true;
						try
						{
							report.Document.DefaultPageSettings.PrinterSettings.PrinterName = valore.ImpostazioniStampante.NomeStampante;
							report.Document.PrinterSettings.PrinterName = valore.ImpostazioniStampante.NomeStampante;
						}
						catch (Exception ex)
						{
							try
							{
								Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceError, "ValoreStampa.Stampa stampante: " + valore.ImpostazioniStampante.NomeStampante);
								Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceError, "ValoreStampa.Stampa numero stampanti installate: " + PrinterSettings.InstalledPrinters.Count);
								foreach (string stampaInstallata in PrinterSettings.InstalledPrinters)
								{
									Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceError, "ValoreStampa.Stampa stampante installata: " + stampaInstallata);
								}
							}
							catch
							{
							}
							throw ex;
						}
						dopo = DateTime.Now;
						tempi.AppendLine("Impostazione pagina: " + (dopo - prima).ToString());
						prima = DateTime.Now;

						// valore.Impostazioni is the same string as layout, so the stored hash
						// equals currentLayoutHash.
						printerObject = SetPrinterObject(chiavePrinterObject, valore.Impostazioni.GetHashCode(), doc, report);
					}
					else
					{

						report = printerObject.Report;
						doc = printerObject.Doc;
					}

					// Load runs on every call, cached or not, so the report definition is reloaded
					// before the new data is bound.
					report.Load(doc, valore.Testata.TitoloStampa);
					dopo = DateTime.Now;
					tempi.AppendLine("Caricamento layout: " + (dopo - prima).ToString());
					prima = DateTime.Now;

					// Same copy handling as StampaWindowsDriverOld, except that failures while
					// reading or setting copies are ignored and ristampa keeps its previous value.
					try
					{
						if (report.Document.PrinterSettings.MaximumCopies < valore.ImpostazioniStampante.NumeroCopie)
						{
							ristampa = true;
							report.Document.PrinterSettings.Copies = 1;
						}
						else
						{
							report.Document.PrinterSettings.Copies = valore.ImpostazioniStampante.NumeroCopie;
						}
					}
					catch (Exception) { }
					// The header data is rebound on each print, replacing the data source left by
					// the previous job on a cached report.
					ValoreStampa.ImpostaDataSourceOrdinato(report, valore.Testata.Tabella);
					dopo = DateTime.Now;
					tempi.AppendLine("Ordinamento DataSource: " + (dopo - prima).ToString());
					prima = DateTime.Now;

					if (valore.Detail != null)
					{
						for (int i = 0; i < valore.Detail.Count; i++)
						{
							TableFacade detail = (TableFacade)valore.Detail[i];
							foreach (Field f in report.Fields)
							{
								if (f.Name == detail.TitoloStampa)
								{
									C1Report sottoreport = null;

									// Subreports are cached by TitoloStampa inside the printer
									// entry. Each is created with the printer name on first use,
									// and reloaded and rebound on every print.
									if (printerObject.Sottoreport == null || !printerObject.Sottoreport.ContainsKey(detail.TitoloStampa))
									{
										sottoreport = new C1Report();
										dopo = DateTime.Now;
										tempi.AppendLine("Creazione C1report Detail " + i.ToString() + ": " + (dopo - prima).ToString());
										prima = DateTime.Now;

										sottoreport.CompatibilityOptions.StretchBarCodesAsImages = true;
										sottoreport.Document.DefaultPageSettings.PrinterSettings.PrinterName = valore.ImpostazioniStampante.NomeStampante;
										sottoreport.Document.PrinterSettings.PrinterName = valore.ImpostazioniStampante.NomeStampante;
										if (printerObject.Sottoreport == null)
										{
											printerObject.Sottoreport = new Dictionary<string, C1Report>();
										}
										printerObject.Sottoreport.Add(detail.TitoloStampa, sottoreport);
									}
									else
									{
										sottoreport = printerObject.Sottoreport[detail.TitoloStampa];
									}

									// Reloaded from doc even when cached, so a subreport follows
									// the same layout as its master.
									sottoreport.Load(doc, detail.TitoloStampa);
									ValoreStampa.ImpostaDataSourceOrdinato(sottoreport, detail.Tabella);
									f.Subreport = sottoreport;
									string condition = string.Format("\"[{0}] = '\" & [{1}] & \"'\"", detail.NomeColonnaMaster, valore.Testata.NomeColonnaChiave);
									f.Text = condition;

									dopo = DateTime.Now;
									tempi.AppendLine("Caricamento Detail " + i.ToString() + ": " + (dopo - prima).ToString());
									prima = DateTime.Now;

								}
							}
						}
					}

					StandardPrintController standard = new StandardPrintController();
					report.Document.PrintController = standard;
					dopo = DateTime.Now;
					tempi.AppendLine("Creazione PrintController: " + (dopo - prima).ToString());
					prima = DateTime.Now;

					report.Render();

					dopo = DateTime.Now;
					tempi.AppendLine("Render C1report: " + (dopo - prima).ToString());
					prima = DateTime.Now;

					GestoreStampantiDriver gsd = new GestoreStampantiDriver(valore.ImpostazioniStampante.NomeStampante, ToLinguaStampe(mLingua));
					PrintDocument pd = report.Document;
					try
					{
						if (mStampaComodato && tipoStampante != ImpostazioniStampante.TipoStampante.Receipt)
						{
							pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
						}
						int nCopie = 1;
						// As in the old method, the copy loop runs NumeroCopie times only when the
						// driver could not set the full copy count.
						if (ristampa)
						{
							nCopie = valore.ImpostazioniStampante.NumeroCopie;
						}
						for (int i = 0; i < nCopie; i++)
						{
							// A non-zero TimeoutStampaGrafica is passed to
							// GestoreStampantiDriver.Stampa; zero uses the overload without a
							// timeout.
							if (valore.ImpostazioniStampante.TimeoutStampaGrafica != 0)
							{
								gsd.Stampa(pd, valore.ImpostazioniStampante.TimeoutStampaGrafica);
							}
							else
							{
								gsd.Stampa(pd);
							}
						}
						dopo = DateTime.Now;
						tempi.AppendLine("Stampa : " + (dopo - prima).ToString());
						prima = DateTime.Now;
					}
					finally
					{
						// Detached again so that a cached PrintDocument does not add one more
						// watermark handler on each print.
						pd.PrintPage -= new PrintPageEventHandler(pd_PrintPage);
					}
				}
				finally
				{
					// Released in finally, so an exception during rendering or printing does not
					// block the next caller for its full 90 s wait.
					semGrafiche.Set();
				}
			}
			else
			{
				// Raised when semGrafiche is not signalled within 90 s.
				throw new Exception(MultilinguaAsm.GetRisorsa("ErrStampanteOccupata", mLingua));
			}
		}

		/// <summary>
		/// Renders the layout, with subreports, to a PDF named EmailNomeFileAllegato.pdf in
		/// FullPathOutputFiscale with embedded fonts, then optionally mails it. No printer and no
		/// cache are used.
		/// </summary>
		private void StampaPDF(ValoreStampa valore)
		{
			valore.GetValoreStampaXC1();
			valore.ControllaImpostazioni();
			string layout = valore.Impostazioni;

			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			doc.LoadXml(layout);

			C1Report report = new C1Report();
			report.CompatibilityOptions.StretchBarCodesAsImages = true;
			report.Load(doc, valore.Testata.TitoloStampa);
			ValoreStampa.ImpostaDataSourceOrdinato(report, valore.Testata.Tabella);
			// For a standard paper kind, a PaperSize is built with RawKind taken from it. For
			// Custom paper, the size is set only when both CustomWidth and CustomHeight are
			// non-zero; otherwise the document keeps its default paper.
			PaperKind paperKind = report.Layout.PaperSize;
			if (paperKind != PaperKind.Custom)
			{
				PaperSize customSize = new PaperSize();
				customSize.RawKind = (int)paperKind;
				PrintDocument doc1 = report.Document;
				doc1.DefaultPageSettings.PaperSize = customSize;
				doc1.DefaultPageSettings.Landscape = (report.Layout.Orientation == OrientationEnum.Landscape);
			}
			else if (report.Layout.CustomWidth != 0 && report.Layout.CustomHeight != 0)
			{
				// Builds the custom size from the layout's CustomWidth and CustomHeight, converted
				// to int.
				PaperSize customSize = new PaperSize("Custom", Convert.ToInt32(report.Layout.CustomWidth), Convert.ToInt32(report.Layout.CustomHeight));
				PrintDocument doc1 = report.Document;
				doc1.DefaultPageSettings.PaperSize = customSize;
				doc1.DefaultPageSettings.Landscape = (report.Layout.Orientation == OrientationEnum.Landscape);
			}
			if (valore.Detail != null)
			{
				for (int i = 0; i < valore.Detail.Count; i++)
				{
					TableFacade detail = (TableFacade)valore.Detail[i];
					foreach (Field f in report.Fields)
					{
						if (f.Name == detail.TitoloStampa)
						{
							C1Report sottoreport = new C1Report();
							sottoreport.CompatibilityOptions.StretchBarCodesAsImages = true;
							sottoreport.Load(doc, detail.TitoloStampa);
							ValoreStampa.ImpostaDataSourceOrdinato(sottoreport, detail.Tabella);
							// Subreports take the master's paper kind, but their own orientation
							// and, for Custom paper, their own dimensions.
							if (paperKind != PaperKind.Custom)
							{
								PaperSize customSize = new PaperSize();
								customSize.RawKind = (int)paperKind;
								PrintDocument doc1 = sottoreport.Document;
								doc1.DefaultPageSettings.PaperSize = customSize;
								doc1.DefaultPageSettings.Landscape = (sottoreport.Layout.Orientation == OrientationEnum.Landscape);
							}
							else if (sottoreport.Layout.CustomWidth != 0 && sottoreport.Layout.CustomHeight != 0)
							{
								PaperSize customSize = new PaperSize("Custom", Convert.ToInt32(sottoreport.Layout.CustomWidth), Convert.ToInt32(sottoreport.Layout.CustomHeight));
								PrintDocument doc1 = sottoreport.Document;
								doc1.DefaultPageSettings.PaperSize = customSize;
								doc1.DefaultPageSettings.Landscape = (sottoreport.Layout.Orientation == OrientationEnum.Landscape);
							}
							f.Subreport = sottoreport;
							string condition = string.Format("\"[{0}] = '\" & [{1}] & \"'\"", detail.NomeColonnaMaster, valore.Testata.NomeColonnaChiave);
							f.Text = condition;
						}
					}
				}
			}
			report.Render();
			ImpostazioniStampante impostazioniStampante = valore.ImpostazioniStampante;
			// For example, folder Out and attachment name Doc1 give Out\Doc1.pdf.
			string fullPath = Path.Combine(impostazioniStampante.FullPathOutputFiscale, impostazioniStampante.EmailNomeFileAllegato + ".pdf");
			report.RenderToFile(fullPath, FileFormatEnum.PDFEmbedFonts, true);
			// Mailed only when InviaEmail is set and a recipient is given. The file stays on disk
			// either way.
			if (impostazioniStampante.InviaEmail && !string.IsNullOrEmpty(impostazioniStampante.EmailDestinatario))
			{
				this.InvioEmail(valore.Testata.TitoloStampa, impostazioniStampante, fullPath);
			}
		}
		
		/// <summary>
		/// Sends one message with an optional attachment. It returns true once Send completes,
		/// since esito is never changed; failures from MailAddress, Attachment or Send reach the
		/// caller as exceptions.
		/// </summary>
		public bool InvioEmail(string titolo, ImpostazioniStampante impostazioniStampante, string pathFileAllegati)
		{
			bool esito = true;

			// Disposing the MailMessage also disposes its attachments, which releases the PDF file
			// handle.
			using (MailMessage message = new MailMessage())
			{		
			// Addresses are trimmed before parsing. An invalid address throws FormatException
			// here.
			message.From = new MailAddress(impostazioniStampante.EmailMittente.Trim());
			message.To.Add(new MailAddress(impostazioniStampante.EmailDestinatario.Trim()));
			message.Subject = impostazioniStampante.EmailOggetto;
			message.Body = impostazioniStampante.EmailBody;

			// A null or empty path sends the message with no attachment.
			if (pathFileAllegati != null && !string.IsNullOrEmpty(pathFileAllegati))
			{
				Attachment attc = new Attachment(pathFileAllegati);
				message.Attachments.Add(attc);
			}

			string smtpServer = impostazioniStampante.EmailServerSMTP;
			int smtpPort = 0;
			// EmailServerSMTP may carry a port after a colon: mailhost:587 gives server mailhost
			// and port 587. A non-numeric port leaves smtpPort at 0, and a value with more than
			// one colon is used whole as the server name.
			string[] pathServerPorta = impostazioniStampante.EmailServerSMTP.Split(new string[]{":"}, StringSplitOptions.RemoveEmptyEntries);
			if (pathServerPorta.Length == 2)
			{
				smtpServer = pathServerPorta[0];
				int.TryParse(pathServerPorta[1],out smtpPort);
			}
			
			SmtpClient client = null;
			// With port 0, the SmtpClient constructor without a port keeps the default port.
			if (smtpPort > 0)
			{
				client = new SmtpClient(smtpServer, smtpPort);
			}
			else
			{
				client = new SmtpClient(smtpServer);
			}
			client.EnableSsl = impostazioniStampante.EmailAbilitaSSL;
			// With default credentials, no timeout or delivery method is set, so the SmtpClient
			// defaults apply. Otherwise a 30 s timeout and the configured user and password are
			// used.
			if (impostazioniStampante.EmailUsaCredenzialiPredefinite)
			{
				client.UseDefaultCredentials = true;
			}
			else
			{
				client.Timeout = 30000;
				client.DeliveryMethod = SmtpDeliveryMethod.Network;
				client.UseDefaultCredentials = false;
				client.Credentials = new NetworkCredential(impostazioniStampante.EmailCredenzialiUtente, impostazioniStampante.EmailCredenzialiPassword);
				
			}
			try
			{
				// Logs the connection parameters at verbose level, but not the password. Any error
				// while building the log line is ignored.
				StringBuilder sb = new StringBuilder();
				sb.Append("From: "+ message.From);
				sb.Append(", To: " + impostazioniStampante.EmailDestinatario);
				sb.Append(", Server SMTP: " + smtpServer);
				sb.Append(", Porta SMTP: " + smtpPort.ToString());
				sb.Append(", SSL: " + client.EnableSsl.ToString());
				sb.Append(", Credenziali predefinite: " + client.UseDefaultCredentials.ToString());
				sb.Append(", Utente: " + impostazioniStampante.EmailCredenzialiUtente);

				Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceVerbose, "PARAMETRI INVIO EMAIL: " + sb.ToString());
			}
			catch
			{ }
			// Sends synchronously inside the using block, before the message and its attachment
			// are disposed.
			client.Send(message);
			}
			return esito;
		}

		#region Eventi grafici
		/// <summary>
		/// Draws the MessaggioComodatoFull text, repeated three times in 12-point type, as one
		/// slanted line across each printed page.
		/// </summary>
		void pd_PrintPage(object sender, PrintPageEventArgs e)
		{
			string stringacomodato = MultilinguaAsm.GetRisorsa("MessaggioComodatoFull", mLingua);
			string comodato = stringacomodato + stringacomodato + stringacomodato;
			double altezza = e.PageBounds.Height;
			double larghezza = e.PageBounds.Width;
			double ipotenusa = Math.Sqrt(Math.Pow(altezza, 2) + Math.Pow(larghezza, 2));
			// The angle is that of the page diagonal. A page of 827 × 1169 gives a hypotenuse of
			// about 1432, and acos(827/1432) is about 54.7 degrees.
			double rotazione = (Math.Acos(larghezza / ipotenusa) * (180 / Math.PI));
			//Se il foglio è quello a rullo
			if (e.PageSettings.PaperSize.Kind == PaperKind.Custom && rotazione > 50)
			{
				// On Custom (roll) paper the angle is capped at 50 degrees.
				rotazione = 50;
			}
			// BeginContainer and EndContainer restore the previous Graphics state once the rotated
			// text is drawn.
			GraphicsContainer gc = e.Graphics.BeginContainer();



			Matrix m1 = new Matrix();

			// Pivot point of the rotation, 20 units below the top-left corner. The angle is
			// truncated to whole degrees when passed to RotateAt.
			PointF p = new PointF(0, 20);


			//ruoto di n gradi (verso orario)
			m1.RotateAt((int)rotazione, p, MatrixOrder.Prepend);
			//metto la matrice nella trasformazione del grafico
			e.Graphics.Transform = m1;
			// Drawn at the origin of the rotated coordinates.
			e.Graphics.DrawString(comodato, new Font("Microsoft Sans Serif", 12), Brushes.Black, 0, 0);
			e.Graphics.EndContainer(gc);


		}
		#endregion

		/// <summary>
		/// Sends all lines in one call. With ESC/POS enabled, each euro sign is replaced inside the
		/// caller's array itself, so that array is changed for the caller.
		/// </summary>
		private void StampaTestuale(string nomeStampante, string[] stringheDaStampare, bool isSupportaEscPos)
		{
			GestoreStampantiDriver gestore = new GestoreStampantiDriver(nomeStampante, ToLinguaStampe(mLingua));
			// Without ESC/POS support the text goes out unchanged.
			if (isSupportaEscPos)
			{
				for (int i = 0; i < stringheDaStampare.Length; i++)
				{
					stringheDaStampare[i] = stringheDaStampare[i].Replace("€", ComandoStampaEuroEscPos);
				}
			}
			gestore.Stampa(stringheDaStampare);
		}

		/// <summary>
		/// Prints numCopie copies; numCopie 0 prints nothing. A null or empty command list sends
		/// each copy through the three-argument overload.
		/// </summary>
		private void StampaTestuale(string nomeStampante, string[] stringaDaStampare, bool isSupportaEscPos, int numCopie, Dictionary<string, int> listaComandiEscPos)
		{
			GestoreStampantiDriver gestore = new GestoreStampantiDriver(nomeStampante, ToLinguaStampe(mLingua));
			for (int i = 0; i < numCopie; i++)
			{
				// Without commands, each copy creates its own GestoreStampantiDriver inside the
				// other overload.
				if (listaComandiEscPos == null || listaComandiEscPos.Count == 0)
				{
					StampaTestuale(nomeStampante, stringaDaStampare, isSupportaEscPos);
				}
				else
				{
					// With commands, lines are sent one at a time, and after each line every
					// command in the list follows.
					foreach (string stringa in stringaDaStampare)
					{
						string output = stringa;
						if (isSupportaEscPos)
						{
							output = output.Replace("€", ComandoStampaEuroEscPos);
						}
						gestore.Stampa(output);
						if (listaComandiEscPos != null && listaComandiEscPos.Count > 0)
						{
							foreach (KeyValuePair<string, int> kp in listaComandiEscPos)
							{
								// Each command is preceded by a pause of its value in
								// milliseconds. For example, 4 lines with one command valued 200
								// give four 200 ms pauses per copy.
								Thread.Sleep(kp.Value);
								gestore.Stampa(kp.Key);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a new array with a message line added. The input array is not modified.
		/// </summary>
		public static string[] AggiungiRigheComodato(string[] righeDaStampare, StringAlignment align, int numColonne, Lingua lingua)
		{
			
			int numeroColonne = numColonne;
			if (numeroColonne == 0)
			{
				foreach (string riga in righeDaStampare)
				{
					if (numeroColonne < riga.Length)
					{
						numeroColonne = riga.Length;
					}
				}
			}
			// The message is the MessaggioComodato resource wrapped in two asterisks on each side.
			string messaggio = "**" + MultilinguaAsm.GetRisorsa("MessaggioComodato", lingua) + "**";
			// Far appends the message at the end, and Near inserts it at the top.
			if (align == StringAlignment.Far)
			{
				List<string> righe = new List<string>(righeDaStampare);
				righe.Add(messaggio);
				righeDaStampare = righe.ToArray();
			}
			else if (align == StringAlignment.Near)
			{
				List<string> righe = new List<string>(righeDaStampare);
				righe.Insert(0, messaggio);
				righeDaStampare = righe.ToArray();
			}
			else
			{
				List<string> righe = new List<string>(righeDaStampare);
				// Center and any other alignment insert at Count/2: 5 lines put it at index 2,
				// making it the third line, and an empty array yields just the message.
				righe.Insert(righe.Count / 2, messaggio);
				righeDaStampare = righe.ToArray();
			}

			return righeDaStampare;
		}
		
		#endregion
	}
}
