/*
 * Builds and configures fiscal printer drivers from an ImpostazioniStampante record, and issues
 * two daily fiscal commands through them. GetStampanteFiscale turns the configured TipoFiscale
 * into a concrete IStampanteFiscale. For most types it chooses the transport (TCPIP, UDP or the
 * constructor's default) from the connection type. InitStampanteFiscale then applies port, timing
 * and column settings to an object of that same type, casting it to the class that TipoFiscale
 * implies. The capability queries either build a throwaway driver and read a property from it, or
 * answer straight from the type. The two public instance commands wrap a ComandoFiscale in a
 * ValoreStampa and pass it to StampaFiscale, using the instance field mLingua for error text.
 */
using System;
using frwStampe;

namespace ComFacadeGUI.FacadeComune
{
    public partial class PrinterManager
    {

        /// <summary>
        /// Builds a temporary driver only to read its IsSupportaEthernet property, so it has the
        /// same side effects as GetStampanteFiscale: log creation and, for Ditron, loading the
        /// assembly or throwing if it is missing. A type that no case matches yields a null driver,
        /// and the method returns false.
        /// </summary>
        public static bool IsGestisceConnessioneEthernet(ImpostazioniStampante impostazioni, string pathInstallazione, frwsys.Lingua lingua)
        {
            bool isTcpIp = false;

            IStampanteFiscale stampanteFiscale = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);

            if (stampanteFiscale != null)
            {
                // Set on this probe instance before the property is read; the instance is dropped
                // on return, so the setting does not reach any driver used later for printing.
                stampanteFiscale.IsLanciaEccezioneInErrore = false;

                isTcpIp = stampanteFiscale.IsSupportaEthernet;
            }
            return isTcpIp;
        }

        /// <summary>
        /// Answers from TipoFiscale alone without building a driver, so it creates no log and loads
        /// no assembly. For example, RegCassaRCH or FiscaleEpsonFP90 give true, while RegCassaSweda
        /// falls past the switch and gives false.
        /// </summary>
        public static bool IsGestisceRistampaScontrino(ImpostazioniStampante impostazioni, string pathInstallazione, frwsys.Lingua lingua)
        {
            bool IsGestisceRistampaScontrino = false;
            // The four case labels share one return, so adding a type that supports reprinting
            // only needs another label here.
            switch (impostazioni.TipoFiscale)
            {
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaRCH:
                case ImpostazioniStampante.TipoStampanteFiscale.RCHPrintF:
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaMicrelec:
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90:
                    return true;
            }
            return IsGestisceRistampaScontrino;
        }

        /// <summary>
        /// Also a pure lookup on TipoFiscale. FiscaleAxonSF20 is listed, but AxonEdoplus is not,
        /// even though both are configured through the same branch in InitStampanteFiscale; every
        /// other type returns false.
        /// </summary>
        public static bool IsGestisceInviaNumeroFattura(ImpostazioniStampante impostazioni, string pathInstallazione, frwsys.Lingua lingua)
        {
            bool IsGestisceInviaNumeroFattura = false;

            // Matching case labels return true at once; unmatched types leave the switch and
            // return the false set above.
            switch (impostazioni.TipoFiscale)
            {
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron:
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaMicrelec:
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon:
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm:
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20:
                    return true;
            }
            return IsGestisceInviaNumeroFattura;
        }

        /// <summary>
        /// Converts the language, optionally starts logging, then builds exactly one driver for
        /// TipoFiscale. For most hardware types the transport is chosen from
        /// TipoConnessioneStampante. The returned object is not yet configured;
        /// InitStampanteFiscale applies ports and timings. A TipoFiscale with no case returns null.
        /// </summary>
        private static IStampanteFiscale GetStampanteFiscale(ImpostazioniStampante stampante, string pathInstallazione, frwsys.Lingua lingua)
        {
            // Runs before anything else, so a Lingua value whose name has no EnumLingua
            // counterpart throws here, before any log or driver is created.
            EnumLingua msLingua = ToLinguaStampe(lingua);
            
            //imposto il log
            if (stampante.IsGeneraLog)
            {
                // The log folder is the directory of the assembly that holds PrinterManager, not
                // pathInstallazione, and the log is keyed by printer name. This runs on every call
                // while IsGeneraLog is set, including capability probes.
                LogStampe.Crea(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetAssembly(typeof(PrinterManager)).Location), stampante.NomeStampante);
            }

            IStampanteFiscale sf = null;

            switch (stampante.TipoFiscale)
            {
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAsemEpson:
                    sf = new StampanteAsemEpson(stampante.NomeStampante, msLingua);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90:
                    // Ethernet selects the TCPIP interface; any other connection uses the
                    // constructor without an interface argument and takes whatever default that
                    // class defines.
                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        sf = new StampanteEpson(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.TCPIP);
                    }
                    else
                    {
                        sf = new StampanteEpson(stampante.NomeStampante, msLingua);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom:
                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        sf = new StampanteCustom(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.TCPIP);
                    }
                    else
                    {
                        sf = new StampanteCustom(stampante.NomeStampante, msLingua);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaSweda:
                    // A null or empty XmlProtocollo picks the constructor without a protocol
                    // argument, so an empty string never reaches the driver as a protocol.
                    if (string.IsNullOrEmpty(stampante.XmlProtocollo))
                    {
                        sf = new RegCassaSweda(stampante.NomeStampante, msLingua);
                    }
                    else
                    {
                        sf = new RegCassaSweda(stampante.NomeStampante, msLingua, stampante.XmlProtocollo);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20:
                    // Of the Ethernet branches here, only this one chooses the transport from
                    // ProtocolloEth: UDP when set to UDP, TCPIP otherwise. The other Ethernet
                    // branches hard-code their transport.
                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        if (stampante.ProtocolloEth == ImpostazioniStampante.TipoProtocolloEth.UDP)
                        {
                            sf = new StampanteAxonSF20(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.UDP);
                        }
                        else
                        {
                            sf = new StampanteAxonSF20(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.TCPIP);
                        }
                    }
                    else
                    {
                        sf = new StampanteAxonSF20(stampante.NomeStampante, msLingua);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus:
                    // With Ethernet this type always uses UDP, whatever ProtocolloEth says.
                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        sf = new StampanteAxonEdoplus(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.UDP);
                    }
                    else
                    {
                        sf = new StampanteAxonEdoplus(stampante.NomeStampante, msLingua);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon:
                    // FiscaleAxon and FiscaleAxon57mm build the same class with the same transport
                    // rule: UDP on Ethernet, otherwise the default constructor.
                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        sf = new StampanteAxon(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.UDP);
                    }
                    else
                    {
                        sf = new StampanteAxon(stampante.NomeStampante, msLingua);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm:
                    // Same construction as FiscaleAxon; after the branch, the object is cast back
                    // to StampanteAxon so the paper width can be set to 57 mm, which is the only
                    // difference from that case.
                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        sf = new StampanteAxon(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.UDP);
                    }
                    else
                    {
                        sf = new StampanteAxon(stampante.NomeStampante, msLingua);
                    }
                    (sf as StampanteAxon).SetTipoCarta(StampanteAxon.TipoCarta._57mm);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaMicrelec:
                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        sf = new RegCassaMicrelec(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.UDP);
                    }
                    else
                    {
                        sf = new RegCassaMicrelec(stampante.NomeStampante, msLingua);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaOlivetti57mm:
                    // Both Olivetti types build the same class without any transport choice; only
                    // the paper width set right after construction differs (57 mm or 80 mm).
                    sf = new RegElaOlivetti(stampante.NomeStampante, msLingua);
                    (sf as RegElaOlivetti).SetTipoCarta(RegElaOlivetti.TipoCarta._57mm);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaOlivetti80mm:
                    sf = new RegElaOlivetti(stampante.NomeStampante, msLingua);
                    (sf as RegElaOlivetti).SetTipoCarta(RegElaOlivetti.TipoCarta._80mm);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaRCH:
                    // RegCassaRCH, RCHPrintF and NixdotfRTOne all use TCPIP on Ethernet, each with
                    // its own class.
                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        sf = new RegCassaRCH(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.TCPIP);
                    }
                    else
                    {
                        sf = new RegCassaRCH(stampante.NomeStampante, msLingua);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RCHPrintF:
                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        sf = new StampanteRCHPrintF(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.TCPIP);
                    }
                    else
                    {
                        sf = new StampanteRCHPrintF(stampante.NomeStampante, msLingua);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.NixdotfRTOne:
                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        sf = new StampanteNixdotfRTOne(stampante.NomeStampante, msLingua, GestoreStampantiPOS.TipoInterfaccia.TCPIP);
                    }
                    else
                    {
                        sf = new StampanteNixdotfRTOne(stampante.NomeStampante, msLingua);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron:
                    // Ditron is loaded at run time from DitronOcx.dll inside pathInstallazione, so
                    // that folder must contain the file. A missing file throws a localized error
                    // that includes the full path.
                    string pathAssemblyDitron = System.IO.Path.Combine(pathInstallazione, "DitronOcx.dll");

                    if (!System.IO.File.Exists(pathAssemblyDitron))
                    {
                        throw new Exception(string.Format(MultilinguaAsm.GetRisorsa("ErrFileDitronNonTrovato", lingua), pathAssemblyDitron));
                    }

                    try
                    {
                        // Any failure from here on is caught below and rethrown with ex.ToString()
                        // in the localized message. This covers a load error, a type that cannot
                        // be cast to IStampanteFiscale, and CreateInstance returning null or
                        // lacking SetLingua, which ends in a NullReferenceException.
                        System.Reflection.Assembly assemblyDitron = System.Reflection.Assembly.LoadFrom(pathAssemblyDitron);
                        // The type name is matched case-sensitively (ignoreCase false), and the
                        // parameterless constructor is used because args is null.
                        sf = (IStampanteFiscale)assemblyDitron.CreateInstance("DitronOcx.Ditron", false, System.Reflection.BindingFlags.CreateInstance, null, null, System.Globalization.CultureInfo.CurrentCulture, null);
                        ((object)sf).GetType().GetMethod("SetLingua").Invoke((object)sf, new object[] { EnumLingua.UK });
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format(MultilinguaAsm.GetRisorsa("ErrCaricamentoDitron", lingua), ex.ToString()));
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoff:
                    // Same null-or-empty rule as Sweda. In both branches NomeStampante is passed
                    // both as the name and as the third argument.
                    if (string.IsNullOrEmpty(stampante.XmlProtocollo))
                    {
                        sf = new StampanteFiscaleXonXoff(stampante.NomeStampante, msLingua, stampante.NomeStampante);
                    }
                    else
                    {
                        sf = new StampanteFiscaleXonXoff(stampante.NomeStampante, msLingua, stampante.NomeStampante, stampante.XmlProtocollo);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoffDiretto:
                    // Starts from SERIAL and switches to TCPIP only for Ethernet, so any
                    // non-Ethernet connection type ends up serial.
                    GestoreStampantiPOS.TipoInterfaccia tipoInterfaccia = GestoreStampantiPOS.TipoInterfaccia.SERIAL;

                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        tipoInterfaccia = GestoreStampantiPOS.TipoInterfaccia.TCPIP;
                    }

                    // A timeout of zero or less selects plain passthrough, and a positive one
                    // selects line-by-line passthrough. For example, 0 gives SemplicePassthrough
                    // and 500 gives RigaPerRigaPassthrough. InitStampanteFiscale later copies the
                    // same value into TimeoutSerialeRigaXRiga.
                    if (stampante.TimeoutInvioRigheXonXoff <= 0)
                        sf = new StampanteFiscaleXonXoff(stampante.NomeStampante, msLingua, tipoInterfaccia, stampante.XmlProtocollo, StampanteFiscaleXonXoff.ModalitaStampaSerialeXonXoff.SemplicePassthrough);
                    else
                        sf = new StampanteFiscaleXonXoff(stampante.NomeStampante, msLingua, tipoInterfaccia, stampante.XmlProtocollo, StampanteFiscaleXonXoff.ModalitaStampaSerialeXonXoff.RigaPerRigaPassthrough);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.XonXoff3i:
                    // Same SERIAL-or-TCPIP rule as the direct XonXoff case, but the mode below is
                    // always line by line, whatever TimeoutInvioRigheXonXoff holds.
                    GestoreStampantiPOS.TipoInterfaccia tipoInterfaccia3i = GestoreStampantiPOS.TipoInterfaccia.SERIAL;

                    if (stampante.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        tipoInterfaccia3i = GestoreStampantiPOS.TipoInterfaccia.TCPIP;
                    }

                    sf = new StampanteFiscaleXonXoff3i(stampante.NomeStampante, msLingua, tipoInterfaccia3i, stampante.XmlProtocollo, StampanteFiscaleXonXoff.ModalitaStampaSerialeXonXoff.RigaPerRigaPassthrough);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleSuFile:
                    // Builds the file-based driver from the output path, the program to launch,
                    // the protocol and the grouping flag; retry and result-file settings are added
                    // later in InitStampanteFiscale.
                    sf = new StampanteFiscaleGenerica(stampante.NomeStampante, msLingua, stampante.FullPathOutputFiscale, stampante.PathProgrammaDaAvviare, stampante.XmlProtocollo, stampante.RaggruppaStampeSuFile);

                    // Maps each settings value onto the driver's own enum of the same name, one
                    // for one; a ModalitaEsito value with no case leaves FileEsito as the
                    // constructor set it.
                    switch (stampante.ModalitaEsito)
                    {
                        case ImpostazioniStampante.ModalitaFileEsito.Nessuno:
                            (sf as StampanteFiscaleGenerica).FileEsito = StampanteFiscaleGenerica.ModalitaFileEsito.Nessuno;
                            break;
                        case ImpostazioniStampante.ModalitaFileEsito.Successo:
                            (sf as StampanteFiscaleGenerica).FileEsito = StampanteFiscaleGenerica.ModalitaFileEsito.Successo;
                            break;
                        case ImpostazioniStampante.ModalitaFileEsito.Errore:
                            (sf as StampanteFiscaleGenerica).FileEsito = StampanteFiscaleGenerica.ModalitaFileEsito.Errore;
                            break;
                    }

                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.StampantePosNet:
                    // XmlProtocollo is passed as is, with no null-or-empty check.
                    sf = new StampantePosNet(stampante.NomeStampante, msLingua, stampante.XmlProtocollo);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.DaisyPerfectM:
                    // No transport choice here; the serial port is applied in
                    // InitStampanteFiscale.
                    sf = new StampanteDaisy(stampante.NomeStampante, msLingua);
                    break;
            }
            return sf;
        }


        /// <summary>
        /// Converts between the two language enums by member name through ToString and Enum.Parse,
        /// not by numeric value. For example, a Lingua member named UK becomes EnumLingua.UK. A
        /// name missing from EnumLingua makes Enum.Parse throw ArgumentException.
        /// </summary>
        private static EnumLingua ToLinguaStampe(frwsys.Lingua lingua)
        {
            return (EnumLingua)((object)Enum.Parse(typeof(EnumLingua), lingua.ToString()));
        }

        /// <summary>
        /// Applies connection and behaviour settings to a driver built for the same TipoFiscale.
        /// Each case casts sf with as to the class it expects, so an object of another class gives
        /// null and a NullReferenceException on the first member access. After the switch, the
        /// column count and the IsRegistratoreTelematico flag are applied to the driver.
        /// </summary>
        private void InitStampanteFiscale(IStampanteFiscale sf, ImpostazioniStampante impostazioni)
        {
            switch (impostazioni.TipoFiscale)
            {
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90:
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAsemEpson:
                    // Ethernet passes IndirizzoIP and PortaEth; otherwise the serial fields are
                    // passed, with BitDiDati converted to int for the call.
                    if (impostazioni.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        (sf as StampanteEpson).ImpostaEthernet(impostazioni.IndirizzoIP, impostazioni.PortaEth);
                    }
                    else
                    {
                        (sf as StampanteEpson).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom:
                    if (impostazioni.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        (sf as StampanteCustom).ImpostaEthernet(impostazioni.IndirizzoIP, impostazioni.PortaEth);
                    }
                    else
                    {
                        (sf as StampanteCustom).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaSweda:
                    (sf as RegCassaSweda).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20:
                case ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus:
                    // DelayAggiuntivoComandi is set after the port for both connection types, so
                    // it applies whether the link is Ethernet or serial.
                    if (impostazioni.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        (sf as StampanteAxonSF20).ImpostaEthernet(impostazioni.IndirizzoIP, impostazioni.PortaEth);
                    }
                    else
                    {
                        (sf as StampanteAxonSF20).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                    }
                    (sf as StampanteAxonSF20).DelayAggiuntivoComandi = impostazioni.DelayAggiuntivoComandi;
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon:
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm:
                    if (impostazioni.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        (sf as StampanteAxon).ImpostaEthernet(impostazioni.IndirizzoIP, impostazioni.PortaEth);
                    }
                    else
                    {
                        (sf as StampanteAxon).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                    }
                    (sf as StampanteAxon).DelayAggiuntivoComandi = impostazioni.DelayAggiuntivoComandi;
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaMicrelec:
                    // Same pattern as the Axon cases: port first, then the extra command delay for
                    // both transports.
                    if (impostazioni.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        (sf as RegCassaMicrelec).ImpostaEthernet(impostazioni.IndirizzoIP, impostazioni.PortaEth);
                    }
                    else
                    {
                        (sf as RegCassaMicrelec).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                    }
                    (sf as RegCassaMicrelec).DelayAggiuntivoComandi = impostazioni.DelayAggiuntivoComandi;
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaOlivetti57mm:
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaOlivetti80mm:
                    (sf as RegElaOlivetti).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaRCH:
                case ImpostazioniStampante.TipoStampanteFiscale.RCHPrintF:
                case ImpostazioniStampante.TipoStampanteFiscale.NixdotfRTOne:
                    // InviaNotificaStampante is set to true in both branches. The sale description
                    // column count is applied to all three types after the port is set.
                    if (impostazioni.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        (sf as RegCassaRCH).ImpostaEthernet(impostazioni.IndirizzoIP, impostazioni.PortaEth);
                        (sf as RegCassaRCH).InviaNotificaStampante = true;
                    }
                    else
                    {
                        (sf as RegCassaRCH).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                        (sf as RegCassaRCH).InviaNotificaStampante = true;
                    }
                    (sf as RegCassaRCH).SetNumeroColonneDescrizioneVendita(impostazioni.NumeroColonneDescrizioneVendita);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron:
                    // The same flag is stored in Tag and passed to Inizializza, together with the
                    // logical port, a fixed true, the daily closing mode as int and the
                    // InviaNumeroFattura setting. Ditron is configured through the interface and
                    // not through casts.
                    bool fineStampante = true;
                    sf.Tag = fineStampante;
                    sf.Inizializza(impostazioni.DitronPortaLogica, fineStampante, true, (int)impostazioni.ModalitaChiusuraGiornalieraDitron, impostazioni.InviaNumeroFattura);
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoffDiretto:
                    // The line timeout is copied in both branches, matching the value that chose
                    // the passthrough mode at construction.
                    if (impostazioni.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        (sf as StampanteFiscaleXonXoff).ImpostaEthernet(impostazioni.IndirizzoIP, impostazioni.PortaEth);
                        (sf as StampanteFiscaleXonXoff).TimeoutSerialeRigaXRiga = impostazioni.TimeoutInvioRigheXonXoff;
                    }
                    else
                    {
                        (sf as StampanteFiscaleXonXoff).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                        (sf as StampanteFiscaleXonXoff).TimeoutSerialeRigaXRiga = impostazioni.TimeoutInvioRigheXonXoff;
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.XonXoff3i:
                    // Same setup as the direct XonXoff case, but against
                    // StampanteFiscaleXonXoff3i.
                    if (impostazioni.TipoConnessioneStampante == ImpostazioniStampante.TipoConnessione.Ethernet)
                    {
                        (sf as StampanteFiscaleXonXoff3i).ImpostaEthernet(impostazioni.IndirizzoIP, impostazioni.PortaEth);
                        (sf as StampanteFiscaleXonXoff3i).TimeoutSerialeRigaXRiga = impostazioni.TimeoutInvioRigheXonXoff;
                    }
                    else
                    {
                        (sf as StampanteFiscaleXonXoff3i).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                        (sf as StampanteFiscaleXonXoff3i).TimeoutSerialeRigaXRiga = impostazioni.TimeoutInvioRigheXonXoff;
                    }
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.FiscaleSuFile:
                    (sf as StampanteFiscaleGenerica).NumeroTentativi = impostazioni.FiscaleSuFileTentativi;
                    (sf as StampanteFiscaleGenerica).TempoAttesa = impostazioni.FiscaleSuFileSecontiAttesa;
                    (sf as StampanteFiscaleGenerica).IsSovrascriviFileAlTimeout=impostazioni.IsSovrascriviFileAlTimeout;
                    (sf as StampanteFiscaleGenerica).PathFileEsito=impostazioni.PathFileEsitoFiscaleSuFile;
                    (sf as StampanteFiscaleGenerica).TimeoutCheckFileEsito=impostazioni.TimeoutCheckFileEsito;

                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.StampantePosNet:
                    (sf as StampantePosNet).VirgolaImporti = impostazioni.VirgolaImporti;
                    break;
                case ImpostazioniStampante.TipoStampanteFiscale.DaisyPerfectM:
                    (sf as StampanteDaisy).ImpostaSeriale(impostazioni.Seriale.NomePorta, impostazioni.Seriale.BitPerSecondo, (int)impostazioni.Seriale.BitDiDati, impostazioni.Seriale.Parita, impostazioni.Seriale.BitDiStop, impostazioni.Seriale.ControlloDiFlusso);
                    break;
            }

            // The column count is skipped for FiscaleSuFile and applied to other types only when
            // positive. For example, 42 overrides the driver's value, while 0 or a negative number
            // leaves the driver's own default.
            if (impostazioni.TipoFiscale != ImpostazioniStampante.TipoStampanteFiscale.FiscaleSuFile)
            {
                if (impostazioni.NumeroColonne > 0)
                {
                    sf.NumeroColonne = impostazioni.NumeroColonne;
                }
            }

            // Set after the switch, so it applies to every type, including those the switch does
            // not match.
            sf.IsRegistratoreTelematico = impostazioni.IsRegistratoreTelematico;
        }

        /// <summary>
        /// A null settings object throws a localized internal error in the instance language
        /// mLingua. Otherwise it wraps the department reading command with a null payload in a
        /// ValoreStampa and hands it to StampaFiscale, which does the actual printing.
        /// </summary>
        public void StampaLetturaRepartiGiornaliera(ImpostazioniStampante stampante)
        {
            if (stampante == null)
            {
                throw new frwsys.ErroreInternoApplicazione(MultilinguaAsm.GetRisorsa("ErrImpostazioniStampaVuote", mLingua));
            }

            ValoreStampa valStampa = new ValoreStampa(stampante, ComandoFiscale.LetturaReparti, null);
            StampaFiscale(valStampa);
        }

        /// <summary>
        /// Same guard and flow as the department reading, but it sends the ChiusuraGiornaliera
        /// command to StampaFiscale.
        /// </summary>
        public void ChiusuraGiornaliera(ImpostazioniStampante stampante)
        {
            if (stampante == null)
            {
                throw new frwsys.ErroreInternoApplicazione(MultilinguaAsm.GetRisorsa("ErrImpostazioniStampaVuote", mLingua));
            }

            ValoreStampa valStampa = new ValoreStampa(stampante, ComandoFiscale.ChiusuraGiornaliera, null);
            StampaFiscale(valStampa);
        }
    }
}
