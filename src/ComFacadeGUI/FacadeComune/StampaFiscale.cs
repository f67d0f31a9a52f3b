/*
 * Runs one fiscal printer command and returns its EsitoStampa. Calls for the same printer are
 * serialised by an AutoResetEvent semaphore: a per-printer one when the SemaforoXStampante option
 * is on, otherwise the shared semFiscale. Inside the semaphore the method validates the request,
 * then does one of two things. For a real device it opens communication, closes any document left
 * open, and runs the command once per copy. It can then show a display message, read the final
 * status and build the result with ValoreOut. For a file-based fiscal printer it only writes XML.
 * Any failure is wrapped in ErroreStampaFiscale, together with whether a fiscal document was
 * actually emitted. The finally block ends communication, releases the semaphore and logs the
 * elapsed time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using frwStampe;
using ComFacadeGUI.FacadeComune;
using System.Data;
using System.Linq;
using frwStampe.Enumerazioni;
using frwsys;


namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
    /// Stampa fiscale
	/// </summary>
	public partial class PrinterManager
	{
		/// <summary>
		/// Stampa fiscale
		/// </summary>
		/// <param name="valore"></param>
		/// <returns></returns>
		private EsitoStampa StampaFiscale(ValoreStampa valore)
		{
			// Reset at the start so that the catch block, which reads this field, sees only what
			// happened during this call.
			isPrimoComandoInviato = false;
            ImpostazioniStampante impostazioni = valore.ImpostazioniStampante;
            // Null until a document has been printed and the closure number has been read back.
            int? numChiusuraCorrente = null;
            // -1 means the receipt number is unknown. The catch block compares against -1 before
            // it trusts a before/after comparison.
            int numScontrinoCorrente = -1;

			// Istante di inizio della stampa
			DateTime inizio = DateTime.Now;

            StatoScontrino stScontrino = default(StatoScontrino);
            StatoStampante mStatoStampante = default(StatoStampante);

            EsitoStampa esito = null;
			object risultatoChiusura = null;
            DataTable tabellaPrecedente = null;
            bool isStampaFiscaleAvviata = false;

			// Starts true. It becomes false for any command other than StampaDocumentoFiscale,
			// which skips the receipt number reads and the final status read; the status is then
			// assumed to be OnLine.
			bool stampaBidirezionale = true;
            // Aggiunta viene svincolato il semaforo di una determinata stampante
            var descrStampante = valore.ImpostazioniStampante.NomeStampante;
            if (String.IsNullOrEmpty(descrStampante))
            {
                descrStampante = "Generico";
            }
            AutoResetEvent semaforoStampa = null;
            try
            {
                // A per-printer semaphore is used only when the option is present and its value is
                // exactly the string "true". A non-string value makes the cast throw. The empty
                // catch swallows that, and the shared semaphore is used instead.
                if (ImpostazioniApplicazione.OpzioniApplicazione.Contains("SemaforoXStampante") && 
                    string.Equals((string)ImpostazioniApplicazione.OpzioniApplicazione["SemaforoXStampante"], "true"))
                {
                    // The lock stops two threads from both adding the same key. Each new event is
                    // created signalled, so the first caller for a printer passes at once.
                    lock (dizSemFiscale)
                    {
                        if (!dizSemFiscale.ContainsKey(descrStampante))
						{
                            dizSemFiscale.Add(descrStampante, new AutoResetEvent(true));
						}
						semaforoStampa = dizSemFiscale[descrStampante];
                    }
                }
                
            }
            catch { }
            // The fallback to the shared semaphore covers a disabled option, a missing option and
            // any error while reading it.
            if (semaforoStampa == null)
            {
                semaforoStampa = semFiscale;
            }
            // Waits up to mTempoAttesa seconds. An AutoResetEvent lets one waiter through and
            // resets itself, so later callers block until the finally block calls Set. On timeout,
            // control goes to the "printer busy" error at the end.
            if (semaforoStampa.WaitOne(TimeSpan.FromSeconds(mTempoAttesa), true))
			{
                IStampanteFiscale stampanteFiscale = null;
                var inseriti = false;

				try
				{
                    #region Controlli di validità
                    // A document request needs either text to print or a header table with at
                    // least one row. Otherwise the method returns null without contacting the
                    // printer. The finally block still releases the semaphore.
                    if (valore.Comando == ComandoFiscale.StampaDocumentoFiscale)
                    {
                        if (valore.StringaDaStampare == null)
                        {
                            if (valore.Testata == null || valore.Testata.Tabella == null || valore.Testata.Tabella.Rows.Count == 0)
                            {
                                return null;
                            }
                        }

                        // A header whose first row has IsReso true is turned into a return (Reso),
                        // unless it is an RT cancellation. The cast requires that column to hold a
                        // non-null bool.
                        if (valore.Testata != null && valore.Testata.Tabella != null && valore.Testata.Tabella.Rows.Count > 0 && (bool)valore.Testata.Tabella.Rows[0]["IsReso"] && valore.TipoDocFiscale != TipoDocumentoFiscale.AnnulloRT)
                        {
                            valore.TipoDocFiscale = TipoDocumentoFiscale.Reso;
                        }
                    }
                    #endregion
                    
                    // Fiscale da file
                    if (impostazioni.TipoFiscale != ImpostazioniStampante.TipoStampanteFiscale.FiscaleSuFile || !string.IsNullOrEmpty(impostazioni.XmlProtocollo))
					{
                        // Ottengo la stampante fiscale
                        stampanteFiscale = GetStampanteFiscale(impostazioni, mPathInstallazione, mLingua);
                        // A driver is obtained for every printer type except a file-based fiscal
                        // printer with no XmlProtocollo. It is initialised before
                        // InizioComunicazione, which the finally block pairs with
                        // FineComunicazione.
                        InitStampanteFiscale(stampanteFiscale, impostazioni);
						stampanteFiscale.InizioComunicazione();

						// Numero copie
						var numeroStampe = valore.ImpostazioniStampante.NumeroCopie;

						// La stampante supporta la stampa automatica di una ulteriore copia della fattura
                        if (valore.Comando == ComandoFiscale.StampaDocumentoFiscale && valore.TipoDocFiscale == TipoDocumentoFiscale.Fattura && numeroStampe > 1 && stampanteFiscale.IsDupliceCopiaFatturaAutomatica)
						{
							// When the device prints the second invoice copy by itself, only one
							// pass is run; for example, NumeroCopie 2 gives one loop iteration.
							numeroStampe = 1;
						}

                        // Reso e annullo vengono stampati una sola volta
                        if (valore.Comando == ComandoFiscale.StampaDocumentoFiscale)
                        {
                            // Returns and RT cancellations always run a single pass, whatever
                            // NumeroCopie says.
                            if (valore.TipoDocFiscale == TipoDocumentoFiscale.Reso || valore.TipoDocFiscale == TipoDocumentoFiscale.AnnulloRT)
                            {
                                numeroStampe = 1;
                            }
                        }


						// Gestione RT
						if (impostazioni.IsRegistratoreTelematico && valore.Comando == ComandoFiscale.StampaDocumentoFiscale && stampanteFiscale.IsPeriodoInattivoRT())
						{
							// An RT in its inactive period refuses document printing. This throws
							// before the loop, so isStampaFiscaleAvviata is still false and the
							// error is marked as not started.
							throw new Exception(String.Format(MultilinguaAsm.GetRisorsa("PeriodoInattivoRT", mLingua), impostazioni.NomeStampante));
						}

						// Stampa 
						for (var i = 0; i < numeroStampe; i++)
                        {
                            // Each pass clears and re-reads the online flag and receipt state from
                            // the device before printing a copy.
                            inseriti = false;

                            // Stato della stampante
                            stampanteFiscale.GetStati(ref mStatoStampante, ref stScontrino);
                            inseriti = IsStampanteFiscaleOnLine(mStatoStampante);

                            // Lo stato dello scontrino viene letto solo per i comandi relativi alla stampa del fiscale scontrino.
                            if (valore.Comando != ComandoFiscale.StampaDocumentoFiscale)
                            {
                                // For commands that do not print a fiscal document, the rest of
                                // the method works without reading back receipt numbers or the
                                // final status.
                                stampaBidirezionale = false;
                            }

                            // A document left open by an earlier run is closed first: a pending
                            // receipt or an open invoice is cancelled, and a non-fiscal print is
                            // ended. In these cases isStampaFiscaleAvviata is not set, and the
                            // requested command still runs below.
                            switch (stScontrino)
                            {
                                case StatoScontrino.InAttesa: // Scontrino in attesa
                                    // Chiusura scontrino rimasto aperto
                                    {
                                        stampanteFiscale.AnnullaScontrino();
                                        break;
                                    }
                                case StatoScontrino.StampatoNonFiscale:
                                    {
                                        stampanteFiscale.FineStampaNonFiscale();
                                        break;
                                    }
                                case StatoScontrino.FatturaAperta: // Fattura aperta
                                    {
                                        stampanteFiscale.AnnullaFattura();
                                        break;
                                    }
                                default:
								{
	                                // The receipt number is read before printing, with device
	                                // exceptions switched off so that a failed read cannot abort
	                                // the job. The catch block later compares this number with the
	                                // one read after the failure.
	                                if (stampaBidirezionale)
	                                {
	                            		stampanteFiscale.IsLanciaEccezioneInErrore = false;
										numScontrinoCorrente = stampanteFiscale.GetNumeroScontrino();
	                                    stampanteFiscale.IsLanciaEccezioneInErrore = true;
									}
									
									// From here on, an exception makes the catch block re-check
									// the device to learn whether a fiscal document was emitted.
									isStampaFiscaleAvviata = true;
									
									// With StampaSoloSeDocumentoInCorso set, the method goes on
									// only when a leftover document was found and closed above.
									// Otherwise it returns null, and the finally block still runs.
									if (valore.StampaSoloSeDocumentoInCorso)
									{                                
										return null;
									} 
					      		}
					      		break;
                            }

							// Se la stampante è in linea verifico che il tipo di comando da eseguire
							if (inseriti)
	                        {
	                            // Only an online printer gets the command. The else branch throws
	                            // with the status that was read.
	                            switch (valore.Comando)
								{
								case ComandoFiscale.StampaDocumentoFiscale:

									switch (valore.TipoDocFiscale)
									{
									case TipoDocumentoFiscale.Scontrino:

										// With one copy, the fiscal receipt is printed followed by
										// the optional non-fiscal and ticket POS texts. With
										// several copies, pass 0 prints the fiscal receipt and
										// later passes print only the non-fiscal text. For
										// example, NumeroCopie 3 gives one fiscal receipt and two
										// non-fiscal copies.
										if (numeroStampe == 1)
										{
											if (valore.Testata != null)
											{
												StampaScontrinoFiscale(stampanteFiscale, valore, out tabellaPrecedente);

												// Ottengo il numero scontrino corrente
												if (stampaBidirezionale)
												{
	                                                // Receipt and closure numbers are read with device
	                                                // exceptions suppressed, so a failed read leaves the
	                                                // previous values in place instead of failing a
	                                                // receipt that has already printed.
	                                                stampanteFiscale.IsLanciaEccezioneInErrore = false;
													numScontrinoCorrente = stampanteFiscale.GetNumeroScontrino();
	                                                numChiusuraCorrente = stampanteFiscale.GetNumeroChiusuraCorrente();
	                                                stampanteFiscale.IsLanciaEccezioneInErrore = true;
												}
											}

	                                        // Stampa la seconda parte -nonfiscale- se richiesto
	                                        if (stampanteFiscale.IsStampeNonFiscaliAbilitate && valore.StringaDaStampare != null && valore.StringaDaStampare.Length > 0)
											{
												StampaScontrinoNonFiscale(stampanteFiscale, valore.ImpostazioniStampante, valore.StringaDaStampare);
											}
											// Stampa la seconda parte -ticketpos- se richiesto
	                                        if (stampanteFiscale.IsStampeNonFiscaliAbilitate && valore.ValoreStringaTicketPos != null && valore.ValoreStringaTicketPos.Length > 0)
											{
												StampaScontrinoNonFiscale(stampanteFiscale, valore.ImpostazioniStampante, valore.ValoreStringaTicketPos);
											}
										}
										else
										{
											// Only the first pass prints fiscally when copies are
											// repeated. Without a header, even pass 0 goes to the
											// non-fiscal text.
											if (valore.Testata != null && i == 0)
											{
												StampaScontrinoFiscale(stampanteFiscale, valore, out tabellaPrecedente);

												// Ottengo il numero scontrino corrente
												if (stampaBidirezionale)
												{
	                                                stampanteFiscale.IsLanciaEccezioneInErrore = false;
													numScontrinoCorrente = stampanteFiscale.GetNumeroScontrino();
	                                                numChiusuraCorrente = stampanteFiscale.GetNumeroChiusuraCorrente();
	                                                stampanteFiscale.IsLanciaEccezioneInErrore = true;
												}
											}
											else
											{
												// Stampa la seconda parte -nonfiscale- se richiesto
												if (stampanteFiscale.IsStampeNonFiscaliAbilitate && valore.StringaDaStampare != null && valore.StringaDaStampare.Length > 0)
												{
													StampaScontrinoNonFiscale(stampanteFiscale, valore.ImpostazioniStampante, valore.StringaDaStampare);
												}
											}
										}

										break;

									case TipoDocumentoFiscale.Fattura:

										// The invoice is sent as a fiscal invoice only when the
										// device supports it and a header exists. Otherwise it
										// prints as plain non-fiscal text, if any text was given.
										if (stampanteFiscale.IsGestisceFattureSuFiscale && valore.Testata != null)
										{
											StampaFatturaSuFiscale(stampanteFiscale, valore);
										}
										else // Stampa normale
										{
											// Stampa non fiscale
	                                        if (stampanteFiscale.IsStampeNonFiscaliAbilitate && valore.StringaDaStampare != null && valore.StringaDaStampare.Length > 0)
											{
												StampaScontrinoNonFiscale(stampanteFiscale, valore.ImpostazioniStampante, valore.StringaDaStampare);
											}
										}

										break;

									case TipoDocumentoFiscale.Reso:
										// The RT and non-RT return procedures differ. Both are
										// followed by reads of the receipt and closure numbers,
										// with device exceptions left on.
										if (valore.ImpostazioniStampante.IsRegistratoreTelematico)
										{
											StampaResoRT(stampanteFiscale, valore);
										}
										else
										{
											StampaReso(stampanteFiscale, valore);
										}

										numScontrinoCorrente = stampanteFiscale.GetNumeroScontrino();
										numChiusuraCorrente = stampanteFiscale.GetNumeroChiusuraCorrente();
										break;

									case TipoDocumentoFiscale.AnnulloRT:
										AnnulloRT(stampanteFiscale, valore);
										numScontrinoCorrente = stampanteFiscale.GetNumeroScontrino();
										numChiusuraCorrente = stampanteFiscale.GetNumeroChiusuraCorrente();
										break;
									}
									break;
								case ComandoFiscale.LetturaReparti:
									stampanteFiscale.StampaLetturaReparti();
									break;
								case ComandoFiscale.ChiusuraGiornaliera:

									// A non-RT device only needs the closure command. An RT
									// closure also collects fiscal and RT status into an array
									// that is returned through ValoreOut.
									if (!impostazioni.IsRegistratoreTelematico)
									{
										stampanteFiscale.ChiusuraGiornaliera();
									}
									else
									{ 
										// This flag is set on Axon devices for the duration of the
										// closure. The finally block below clears it again, even
										// when the closure fails.
										if (valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 || valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
										{
											(stampanteFiscale as StampanteAxonSF20).CancellaPeriodoInattivo = true;
										}

										// Slots of the result: [0] closure executed, [1] fiscal
										// state read, [2] fiscal data, [3] RT data after closure,
										// [4] RT summary, [5] exception. Slot 0 is set to false
										// first, so the catch block can always cast it to bool.
										object[] risult = new object[6];
											
										try
										{

											risult[0] = false;
											Dictionary<ValoreStampanteFiscale, object> datiFiscali = new Dictionary<ValoreStampanteFiscale, object>();
											Dictionary<ValoreRT, object> datiRT = new Dictionary<ValoreRT, object>();

											if (stampanteFiscale.LeggiStatoFiscale(datiFiscali))
											{
												risult[1] = true;
												risult[2] = datiFiscali;

												// chiusuraMandata becomes true only after the first
												// RT read and a 60 ms pause, just before the closure
												// is sent. It decides whether a timeout should
												// propagate or be treated as a closure that was
												// sent.
												bool chiusuraMandata = false;
												StatoRegistratoreTelematico stRT;

												try
												{
	                                                stampanteFiscale.LeggiStatoRT(datiRT);
	                                                Thread.Sleep(60);
	                                                chiusuraMandata = true;

	                                                if (stampanteFiscale.ChiusuraGiornaliera())
													{
														risult[0] = true;
													}

													// A fresh dictionary is used so that the
													// post-closure RT data does not mix with the
													// pre-closure read.
													datiRT = new Dictionary<ValoreRT, object>();
													stampanteFiscale.LeggiStatoRT(datiRT);																											

													risult[3] = datiRT;
													stRT = stampanteFiscale.GetStatoRiepilogativoRT();
												}
												catch (TimeoutException ex)
												{
													// A timeout before the closure was sent is rethrown
													// as a real failure.
													if (!chiusuraMandata)
														throw;

													// A timeout after sending counts as a done closure
													// and produces a pending-files summary. StatoRT is
													// increased by one; for example, a missing entry
													// becomes 0 and then 1. The cast requires an int
													// value.
													risult[0] = true;
													//gestione fuori RT mi forza messaggio riepilogativo in uscita
													if (!datiRT.ContainsKey(ValoreRT.StatoRT))
													{
														datiRT.Add(ValoreRT.StatoRT, 0);
													}

													int statoRT = (int)datiRT[ValoreRT.StatoRT];
													datiRT[ValoreRT.StatoRT] = statoRT + 1;
													risult[3] = datiRT;
													risult[5] = ex;
													stRT = new StatoRegistratoreTelematico();
													stRT.NumeroFilePendenti = 1;
													stRT.StatoRiepilogativo = StatoRiepilogativoRT.RT_FILE_PENDENTI_RILEVATI;
													stRT.Messaggio = String.Empty;
												}

												risult[4] = stRT;
											}
											else
											{
												risult[1] = false;
											}
										}
										catch (Exception ex)
										{
											// Se la chiusura non è stata eseguita l'errore viene rilanciato
											if (!(bool)risult[0])
												throw;

											// This point is reached only when slot 0 is true,
											// meaning the closure itself succeeded. The later
											// error is logged and stored instead of being thrown.
											risult[1] = false;
											LogStampe.Scrivi(String.Format("ChiusuraGiornalieraStato: {0}", ex.Message), impostazioni.NomeStampante);
											risult[5] = ex;
										}
										finally
										{
											if (valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 || valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
											{
												(stampanteFiscale as StampanteAxonSF20).CancellaPeriodoInattivo = false;
											}
										}

										// The array becomes ValoreOut of the result. It stays null
										// for a non-RT closure.
										risultatoChiusura = risult;
										
									}

									break;
								case ComandoFiscale.AperturaCassetto:
									stampanteFiscale.AperturaCassetto();
									break;
								case ComandoFiscale.AnnullaScontrino:
									stampanteFiscale.AnnullaScontrino();
									break;
								case ComandoFiscale.ImpostaData:
									// Each command expects a particular type in
									// ValoreComandoFiscale: DateTime here, string, decimal and int
									// below. A mismatch throws InvalidCastException, which the
									// outer catch wraps.
									stampanteFiscale.DataCorrente = (DateTime)valore.ValoreComandoFiscale;
									break;
								case ComandoFiscale.VisualizzaMessaggioDisplay:
	                                // Display errors are suppressed so that a display failure
	                                // never fails the command.
	                                stampanteFiscale.IsLanciaEccezioneInErrore = false;
	                                stampanteFiscale.VisualizzaMessaggioDisplay((String)valore.ValoreComandoFiscale);
	                                stampanteFiscale.IsLanciaEccezioneInErrore = true;
									break;
								case ComandoFiscale.Deposito:

									// Same copy pattern as receipts: the deposit is registered
									// once, on the first pass, and later passes only reprint the
									// non-fiscal text.
									if (numeroStampe == 1)
									{
										stampanteFiscale.Deposito((decimal)valore.ValoreComandoFiscale);

										// Stampa non fiscale
	                                    if (stampanteFiscale.IsStampeNonFiscaliAbilitate && valore.StringaDaStampare != null && valore.StringaDaStampare.Length > 0)
										{
											StampaScontrinoNonFiscale(stampanteFiscale, valore.ImpostazioniStampante, valore.StringaDaStampare);
										}
									}
									else
									{
										if (i == 0)
										{
											stampanteFiscale.Deposito((decimal)valore.ValoreComandoFiscale);
										}
										else
										{
											// Stampa non fiscale
	                                        if (stampanteFiscale.IsStampeNonFiscaliAbilitate && valore.StringaDaStampare != null && valore.StringaDaStampare.Length > 0)
											{
												StampaScontrinoNonFiscale(stampanteFiscale, valore.ImpostazioniStampante, valore.StringaDaStampare);
											}
										}
									}

									break;

								case ComandoFiscale.PrelievoCassa:

									// Same copy pattern as deposits, for cash withdrawals.
									if (numeroStampe == 1)
									{
										stampanteFiscale.PrelievoCassa((decimal)valore.ValoreComandoFiscale);

										// Stampa non fiscale
	                                    if (stampanteFiscale.IsStampeNonFiscaliAbilitate && valore.StringaDaStampare != null && valore.StringaDaStampare.Length > 0)
										{
											StampaScontrinoNonFiscale(stampanteFiscale, valore.ImpostazioniStampante, valore.StringaDaStampare);
										}
									}
									else
									{
										if (i == 0)
										{
											stampanteFiscale.PrelievoCassa((decimal)valore.ValoreComandoFiscale);
										}
										else
										{
											// Stampa non fiscale
	                                        if (stampanteFiscale.IsStampeNonFiscaliAbilitate && valore.StringaDaStampare != null && valore.StringaDaStampare.Length > 0)
											{
												StampaScontrinoNonFiscale(stampanteFiscale, valore.ImpostazioniStampante, valore.StringaDaStampare);
											}
										}
									}

									break;

								case ComandoFiscale.SetNumeroFattura:
									stampanteFiscale.SetNumeroFattura((int)valore.ValoreComandoFiscale);
									break;
								case ComandoFiscale.RistampaScontrino:
									stampanteFiscale.RistampaScontrino();
									break;
								case ComandoFiscale.StampaDGFEData:
									// The list holds a start and an end date, at indexes 0 and 1.
									IList elenco = (IList)valore.ValoreComandoFiscale;

									stampanteFiscale.StampaDGFE((DateTime)elenco[0], (DateTime)elenco[1]);
									break;

								case ComandoFiscale.StampaDGFENumero:
									IList elenco2 = (IList)valore.ValoreComandoFiscale;

									// The list holds a date at index 0 and two integers at indexes
									// 1 and 2.
									stampanteFiscale.StampaDGFE((DateTime)elenco2[0], (int)elenco2[1], (int)elenco2[2]);
									break;

								case ComandoFiscale.GetStatoEsteso:

									// Dati letti dalla stampante
									Dictionary<ValoreStampanteFiscale, object> datiFiscali2 = new Dictionary<ValoreStampanteFiscale, object>();
									Dictionary<ValoreRT, object> datiRT2 = new Dictionary<ValoreRT, object>();

									// The array of fiscal data, RT data and RT summary is returned
									// only when the read succeeds. Otherwise ValoreOut stays null.
									if (stampanteFiscale.LeggiStato(datiFiscali2, datiRT2))
									{
										var stRT2 = stampanteFiscale.GetStatoRiepilogativoRT();

										risultatoChiusura = new object[] { datiFiscali2, datiRT2, stRT2 };
									}

									break;

								case ComandoFiscale.GetStatoRiepilogativoRT:

									StatoRegistratoreTelematico stRT3 = stampanteFiscale.GetStatoRiepilogativoRT();
									risultatoChiusura = stRT3;

									break;

								case ComandoFiscale.LeggiMatricola:
	                                // A null reading leaves ValoreOut null, so the caller cannot
	                                // tell "not read" apart from "no value".
	                                object risultatoMatricola = stampanteFiscale.LeggiValoreStatoFiscale(ValoreStampanteFiscale.MatricolaFiscale);
	                                if (risultatoMatricola != null)
	                                {
	                                    risultatoChiusura = risultatoMatricola;
	                                }

									break;

								case ComandoFiscale.LeggiAliquoteIva:
									List<IvaDTO> risultatoIva = stampanteFiscale.LeggiAliquote();
									if (risultatoIva != null)
									{
										risultatoChiusura = risultatoIva;
									}

									break;

								case ComandoFiscale.ScriviAliquoteIva:
									stampanteFiscale.ScriviAliquote((List<IvaDTO>)valore.ValoreComandoFiscale);
									break;

								case ComandoFiscale.LeggiReparti:
									// The integer argument is passed straight to the device read.
									// A null list again leaves ValoreOut null.
									List<RepartoDTO> risultatoReparti = stampanteFiscale.LeggiReparti((int)valore.ValoreComandoFiscale);
									if (risultatoReparti != null)
									{
										risultatoChiusura = risultatoReparti;
									}

									break;
								case ComandoFiscale.ScriviReparti:
									stampanteFiscale.ScriviReparti((List<RepartoDTO>)valore.ValoreComandoFiscale);
									break;
								case ComandoFiscale.InviaChiusurePendenti:
									stampanteFiscale.InviaChiusurePendenti();
									break;
								case ComandoFiscale.CheckPeriodoInattivo:
									risultatoChiusura = stampanteFiscale.IsPeriodoInattivoRT();
									break;															

								case ComandoFiscale.InizializzaParametri:
									// The object array goes in and the device's object array comes
									// back as ValoreOut.
									risultatoChiusura = (object[])stampanteFiscale.InizializzaParametri((object[])valore.ValoreComandoFiscale);
									break;
								default:
	                            {
	                                    // Errore di funzione non gestita
	                                    throw new Exception(string.Format(MultilinguaAsm.GetRisorsa("ErrFunzioneNonGestita",this.mLingua), valore.Comando.ToString()));
								}
	                            }
	                        }
	                        else
	                        {
	                            // Errore stampante non pronta

	                            throw new Exception(string.Format(MultilinguaAsm.GetRisorsa("ErrStatoStampante", mLingua),mStatoStampante.ToString()));
	                        }
                        }

						// Stampa di un messaggio sul display
						if (!string.IsNullOrEmpty(valore.MessaggioDisplay))
                        {
							// A 200 ms pause comes before the display message. Its errors are
							// suppressed so that a finished job is not failed.
							Thread.Sleep(200);
                            stampanteFiscale.IsLanciaEccezioneInErrore = false;
                            stampanteFiscale.VisualizzaMessaggioDisplay(valore.MessaggioDisplay);
                            stampanteFiscale.IsLanciaEccezioneInErrore = true;
						}


						// Leggo lo stato della stampante
						if (stampaBidirezionale)
						{
                            // The final status is read without exceptions. Non-document commands
                            // skip this read and count as OnLine, so they yield Ok.
                            stampanteFiscale.IsLanciaEccezioneInErrore = false;
							mStatoStampante = stampanteFiscale.GetStatoStampante();
                            stampanteFiscale.IsLanciaEccezioneInErrore = true;
						}
                        else
                        {
                            mStatoStampante = StatoStampante.OnLine;
                        }

                        // Definisco l'esito della stampa
                        if (mStatoStampante != StatoStampante.OnLine)
						{
							// A completed job on a printer that is not online yields Warning
							// instead of Ok. The receipt and closure numbers are passed on either
							// way.
							esito = new EsitoStampa(ValoreEsito.Warning, valore, mStatoStampante, numScontrinoCorrente, numChiusuraCorrente, impostazioni.IsRegistratoreTelematico);
						}
						else
						{
							esito = new EsitoStampa(ValoreEsito.Ok, valore, mStatoStampante, numScontrinoCorrente, numChiusuraCorrente, impostazioni.IsRegistratoreTelematico);
                        }
                        esito.ValoreOut = risultatoChiusura;
                    }
                    else
                    {
                        // The file-based path only writes XML and leaves esito null, so this call
                        // returns null. A document prints as fiscal XML when it has no text and as
                        // non-fiscal XML when it has text. Returns and all other commands go to
                        // the generic command XML.
                        if (valore.Comando == ComandoFiscale.StampaDocumentoFiscale && valore.TipoDocFiscale != TipoDocumentoFiscale.Reso)
                        {
                            if (valore.StringaDaStampare == null)
                            {
                                CreaXmlDatiScontrinoFiscale(valore);
                            }
                            else
                            {
                                CreaXmlDatiScontrinoNonFiscale(valore);
                            }
                        }
                        else
                        {
                            CreaXmlDatiComando(valore);
                        }
                    }
                }
                catch (Exception ex)
				{
						
                    // Se sono arrivato all'eccezione e sono riuscito a connettermi alla stampante verificare se la stampa è stata creato un documento. (IsScontrinoCreato)
					bool? isFiscaleCreato = null;
                    // The device is re-checked only when it is not DaisyPerfectM, the job had
                    // started and communication is bidirectional. isStampaFiscaleAvviata is set
                    // only after the driver exists, so stampanteFiscale is not null here. In every
                    // other case isFiscaleCreato stays null, meaning unknown.
                    if ((impostazioni != null && !(impostazioni.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.DaisyPerfectM)) 
                        && isStampaFiscaleAvviata && stampanteFiscale.IsComunicazioneBidirezionale())
                    {
                        try
                        {
							// Rilettura dello stato per verificare se il documento fiscale è stato emesso
							stampanteFiscale.GetStati(ref mStatoStampante, ref stScontrino);
							inseriti = IsStampanteFiscaleOnLine(mStatoStampante);

							// No document was created if the device is offline, the state is not
							// StampatoFiscale, or a document command never sent its first command.
							if (!inseriti || stScontrino != StatoScontrino.StampatoFiscale || (valore.Comando == ComandoFiscale.StampaDocumentoFiscale && !isPrimoComandoInviato))
                            {
                                isFiscaleCreato = false;
                            }
                            else
                            {
                                int numScontrinoEseguito = stampanteFiscale.GetNumeroScontrino();
                                // When both numbers are known, a change means a new receipt; for
                                // example, 41 before and 42 after gives true, and 41 and 41 gives
                                // false. When either number is -1, the StampatoFiscale state alone
                                // gives true.
                                if (valore.IsStampaScontrinoFiscale && numScontrinoCorrente != -1 && numScontrinoEseguito != -1)
                                {
                                    isFiscaleCreato = numScontrinoCorrente != numScontrinoEseguito;
                                }
                                else
                                {
                                    if (stScontrino == StatoScontrino.StampatoFiscale)
                                    {
                                        isFiscaleCreato = true;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // If the re-check itself fails, the original exception is reported
                            // with whatever flag had been determined so far.
                            throw new ErroreStampaFiscale(ex, isStampaFiscaleAvviata, isFiscaleCreato);
                        }
				    }

					// Every failure leaves as ErroreStampaFiscale, carrying the original
					// exception, whether printing started and the created flag (true, false or
					// null).
					throw new ErroreStampaFiscale(ex, isStampaFiscaleAvviata, isFiscaleCreato);
				}
				finally
				{
					try
					{
						if (stampanteFiscale != null)
						{
							// Communication is closed only when a driver was created. Validation
							// returns and file-based runs reach this with stampanteFiscale null.
							stampanteFiscale.FineComunicazione();
						}
						try
						{
							// Only Ditron cash registers are disposed after each job. Errors from
							// Dispose are swallowed.
							if (stampanteFiscale != null && impostazioni.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron)
							{
								IDisposable dispo = stampanteFiscale as IDisposable;
								if (dispo != null)
								{
									dispo.Dispose();
								}
							}
                       	}
                       	catch
                       	{
                       	}
					}
					finally
					{
						// Set sits in its own finally, so the semaphore is released even when
						// FineComunicazione throws. Without it, later jobs for this printer would
						// wait the full timeout and fail as busy.
						semaforoStampa.Set();
					}

					// The logged time starts before the semaphore wait, so it includes time spent
					// queued behind other jobs.
					TimeSpan tempo = DateTime.Now - inizio;
                    LogStampe.Scrivi("TEMPO ESECUZIONE STAMPA: " + tempo.ToString(), impostazioni.NomeStampante);
				}
			}
			else
			{
                // The semaphore was not acquired in time. Nothing was sent, so the error reports
                // printing as not started.
                throw new ErroreStampaFiscale(MultilinguaAsm.GetRisorsa("ErrStampanteOccupata",mLingua),isStampaFiscaleAvviata);
			}

            // Null for the file-based path. Otherwise this is the Ok or Warning result built after
            // the last copy.
            return esito;
		}
	}
}
