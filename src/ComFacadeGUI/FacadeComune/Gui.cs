using System;


namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Tipi di immagini
    /// </summary>
    [Serializable]
    public enum TipoImmagine
    {
        /// <summary>
        /// Nessuna immagine
        /// </summary>
        Nulla,
        /// <summary>
        /// Icona della dimensione nella finestra di linkaggio
        /// </summary>
        DimensioneDw,
        /// <summary>
        /// Icona della metrica nella finestra di linkaggio 
        /// </summary>
        MetricaDw,
        /// <summary>
        /// Icona dell'attributo nella finestra di linkaggio
        /// </summary>
        AttributoDw,
        /// <summary>
        /// Icona della freccia a dx
        /// </summary>
        FrecciaDx,
        /// <summary>
        /// Icona della freccia a sx
        /// </summary>
        FrecciaSx,
        /// <summary>
        /// Icona della freccia verso l'alto
        /// </summary>
        FrecciaSu,
        /// <summary>
        /// Icona della freccia verso il basso
        /// </summary>
        FrecciaGiu,
        /// <summary>
        /// Icona di un video con l'immagine di una stella gialla
        /// </summary>
        Ok,
        /// <summary>
        /// Icona freccia verso l'inizio
        /// </summary>
        FrecciaInizio,
        /// <summary>
        /// Icona freccia verso la fine
        /// </summary>
        FrecciaFine,
        /// <summary>
        /// Icona di un triangolo giallo con il simbolo di attenzione con l'esclamativo
        /// </summary>
        Warning,
        /// <summary>
        /// Icona di sistema per la Cartella Aperta nella finestra delle Indagini
        /// </summary>
        Cartella,
        /// <summary>
        /// Icona di sistema per il Documento nella finestra delle Indagini
        /// </summary>
        Documento,
        /// <summary>
        /// Icona di sistema per il Nodo Entità nella finestra delle Indagini
        /// </summary>
        IndagineNodoEntita,
        /// <summary>
        /// Icona di sistema per il Nodo Attributo nella finestra delle Indagini
        /// </summary>
        IndagineNodoAttributo,
        /// <summary>
        /// Icona di sistema per il Nodo Metrica nella finestra delle Indagini
        /// </summary>
        IndagineNodoMetrica,
        /// <summary>
        /// Icona di sistema per il Navigatore Indagine nella finestra delle Indagini
        /// </summary>
        NavigatoreIndagine,
        /// <summary>
        /// Icona di sistema per il Navigatore Indagine Utente nella finestra delle Indagini
        /// </summary>
        NavigatoreIndagineUtente,
        /// <summary>
        /// Icona di sistema per il Navigatore Indagine Funzione nella finestra delle Indagini
        /// </summary>
        NavigatoreIndagineFunzione,
        /// <summary>
        /// Icona del bottone ricerca
        /// </summary>
        Refresh
    }

    /// <summary>
    /// Tipi di Oggetti Facade (Guid)
    /// </summary>
    public enum TipoOggettoFacade
    {
        /// <summary>
        /// Members have no explicit values, so they are numbered by position. Nullo is 0 and is
        /// also the default, FinestraDettaglio is 1, and so on up to ColonnaGriglia at 18.
        /// Inserting or reordering a member renumbers every member after it.
        /// </summary>
        Nullo,
        FinestraDettaglio,
        Scheda,
        Contenitore,
        FinestraMessaggio,
        MessaggioPopup,
        Campo,
        Raggruppamento,
        Navigatore,
        NodoNavigatore,
        BarraStrumenti,
        BarraMenu,
        Bottone,
        MenuItem,
        /// <summary>
        /// FinestraIndagine is 14 only because of its position. Anything that stores or compares
        /// the number depends on the order of the members above it.
        /// </summary>
        FinestraIndagine,
        OperazioneFinestra,
        OperazioneScheda,
        OperazioneGriglia,
        /// <summary>
        /// New kinds belong after ColonnaGriglia so that the numbers of existing members stay
        /// unchanged.
        /// </summary>
        ColonnaGriglia
    }

    /// <summary>
    /// Stile definito per la dinamica del lay-out
    /// </summary>
    [Serializable]
    [Flags]
    public enum StileLAT
    {
        /// <summary>
        /// StileLAT is a Flags set. Each named style is one bit, and a layout style is the OR of
        /// the bits wanted. For example, TabSinistra | BottoniGrandi | NoBordo = 0x2 | 0x40 |
        /// 0x1000 = 0x1042. Default is 0, the empty set. HasFlag(Default) is true for every value,
        /// so check for it by equality.
        /// </summary>
        Default = 0,

        /// <summary>
        /// TabDestra, TabSinistra and Pannelli are three separate bits (0x1, 0x2, 0x4). The type
        /// itself does not stop two of them being set together.
        /// </summary>
        TabDestra = 0x00001,
        TabSinistra = 0x00002,        
        Pannelli = 0x0004,

        /// <summary>
        /// FoglieSequenziali is bit 0x8 alone and can be combined with any of the tab bits above.
        /// </summary>
        FoglieSequenziali = 0x0008,

        /// <summary>
        /// The three button sizes are separate bits (0x10, 0x20, 0x40), so the type allows none,
        /// one or several of them in a value.
        /// </summary>
        BottoniPiccoli = 0x0010,
        BottoniMedi = 0x0020,
        BottoniGrandi = 0x0040,

        /// <summary>
        /// StileBottoni1, 2 and 3 are the consecutive bits 0x80, 0x100 and 0x200, not the numbers
        /// 1, 2 and 3. Reading the style as a number therefore needs a mask and a comparison
        /// against these bits.
        /// </summary>
        StileBottoni1 = 0x0080,
        StileBottoni2 = 0x0100,
        StileBottoni3 = 0x0200,

        /// <summary>
        /// DockParziale and DockPieno are two independent bits, so a value can carry neither,
        /// either or both.
        /// </summary>
        DockParziale = 0x0400,
        DockPieno = 0x0800,

        /// <summary>
        /// NoBordo, NoSfondo and Buffer are 0x1000, 0x2000 and 0x4000. Each can be set or cleared
        /// with a mask without touching the tab, button or dock bits.
        /// </summary>
        NoBordo = 0x1000,
        NoSfondo = 0x2000,
        Buffer = 0x4000,

        StileCammino = 0x8000,

        /// <summary>
        /// ImmaginePiena and SoloImmagine are 0x10000 and 0x20000. The related ImmaginePienaSfondo
        /// is not next to them but at 0x100000, after the two bits at 0x40000 and 0x80000.
        /// </summary>
        ImmaginePiena = 0x10000,
        SoloImmagine = 0x20000,

        /// <summary>
        /// DisabilitaWaitCursor and AttivaRicerca are bits 0x40000 and 0x80000 and are independent
        /// of the image bits around them.
        /// </summary>
        DisabilitaWaitCursor = 0x40000,
        AttivaRicerca = 0x80000,

        /// <summary>
        /// The highest bit in use is 0x100000 (bit 20), so every combination fits in the int
        /// underlying the enum; all bits together come to 0x1FFFFF. A new style should take an
        /// unused bit such as 0x200000. Existing bits must keep their values, because the type is
        /// serializable and a stored value keeps its bits.
        /// </summary>
        ImmaginePienaSfondo = 0x100000
    }    

    /// <summary>
    /// Stile per la griglia
    /// </summary>
    [Serializable]
    [Flags]
    public enum StileGriglia
    {
        /// <summary>
        /// Valore di default
        /// </summary>
        Default = 0x0000,

        /// <summary>
        /// Stile del header delle griglie - colonne invisibile
        /// </summary>
        HeaderColonneInvisibile = 0x1,

        /// <summary>
        /// Stile del header delle griglie - griglia visibile
        /// </summary>
        HeaderGrigliaVisibile = 0x2,

        /// <summary>
        /// Stile della griglia - selezione invisibile
        /// </summary>
        SelezioneInvisibile = 0x4,

        /// <summary>
        /// Stile del footer delle griglie - griglia visibile
        /// </summary>
        FooterGrigliaVisibile = 0x8,

        /// <summary>
        /// Stile della griglia - filtro veloce visibile
        /// </summary>
        FiltroVeloceVisibile = 0x10,
        
        /// <summary>
        /// Stile della griglia - a sviluppo ad albero
        /// </summary>
        GrigliaAlbero = 0x20,

        /// <summary>
        /// Stile della griglia - gestisce lo stato delle righe
        /// </summary>
        AbilitaStatoRiga = 0x40,

        /// <summary>
        /// Stile della griglia - gestisce la posizione a capo
        /// </summary>
        AbilitaTestoACapo = 0x80,

        /// <summary>
        /// Stile della griglia - ordinamento da bottone sopra intestazione singola colonna se griglia non ad albero
        /// </summary>
        Ordinamento1Colonna = 0x100,

        /// <summary>
        /// Stile della griglia - abilita il testo multi riga
        /// </summary>
        AbilitaTestoMultiCella = 0x200,

        /// <summary>
        /// Stile della griglia - disabilita le scale rimuovendo i click (quindi le funzioni) che le riguardano
        /// </summary>
        DisabilitaScaleColonne = 0x400,

        /// <summary>
        /// Stile della griglia - abilita un colore di fondo strisciato per le righe
        /// </summary>
        AbilitaStrisciate = 0x800,

        /// <summary>
        /// Stile della griglia - aumenta l'altezza delle righe in modo adatto al touch
        /// </summary>
        AltezzaRigheTouch = 0x1000,
        
        /// <summary>
        /// Stile della griglia - abilita il paginatore
        /// </summary>
        AbilitaPaginazione = 0x2000
    }
       
    /// <summary>
    /// Stile per la casella di testo
    /// </summary>
    [Serializable]
    [Flags]
    public enum StileInputPOS
    {
        /// <summary>
        /// Default
        /// </summary>
        Default = 0x00000,

        /// <summary>
        /// Accetta il simbolo più
        /// </summary>
        AccettaPiu = 0x1,

        /// <summary>
        /// Accetta il simbolo meno
        /// </summary>
        AccettaMeno = 0x2,

        /// <summary>
        /// Accetta il simbolo percento
        /// </summary>
        AccettaPercento = 0x4,
    }

    /// <summary>
    /// Stili per il componente RFID
    /// </summary>
    [Serializable]
    public enum StileRfid
    {
        /// <summary>
        /// Cliente
        /// </summary>
        Cliente = 0x00000,
        
        /// <summary>
        /// Dipendente
        /// </summary>
        Dipendente,
    }   

    /// <summary>
    /// Tipo della connessione
    /// </summary>
    [Serializable]
    public enum TipoConnessione
    {        
        /// <summary>
        /// Seriale
        /// </summary>
        Seriale = 1,

        /// <summary>
        /// Ethernet
        /// </summary>
        Ethernet = 2,
    }

    /// <summary>
    /// Tipo del protocollo
    /// </summary>
    [Serializable]
    public enum TipoProtocollo
    {        
        /// <summary>
        /// Basso livello
        /// </summary>
        BassoLivello = 0,

        /// <summary>
        /// Dll Ingenico
        /// </summary>
        DllIngenico,        
    }

    /// <summary>
    /// Stili per la tastiera
    /// </summary>
    [Serializable]
    [Flags]
    public enum StileTastieraPOS
    {
        /// <summary>
        /// Default
        /// </summary>
        Default = 0x00000,

        /// <summary>
        /// Numerica intera
        /// </summary>
        Intero = 0x1,

        /// <summary>
        /// Numerica decimale
        /// </summary>
        Decimale =0x2,

        /// <summary>
        /// Disabilita X
        /// </summary>
        DisabilitaX = 0x4,

        /// <summary>
        /// Disabilita %
        /// </summary>
        DisabilitaPerc = 0x8,

        /// <summary>
        /// Disabilita Ok
        /// </summary>
        DisabilitaOK = 0x10,

        /// <summary>
        /// Disabilita C
        /// </summary>
        DisabilitaC=0x20,   

        /// <summary>
        /// Imposta il layout a 5 righe o meno
        /// </summary>
        Layout5Righe = 0x40,

        /// <summary>
        /// Imposta il layout a 4 righe o meno
        /// </summary>
        Layout4Righe = 0x80,

        /// <summary>
        /// Imposta il layout a 3 righe o meno
        /// </summary>
        Layout3Righe = 0x100,

        /// <summary>
        /// Abilita la validazione con il server
        /// </summary>
        ValidazioneServer = 0x200
    }
    
    /// <summary>
    /// Imposta i tasti con le icone in touch
    /// </summary> 
    [Serializable]
    public enum StileTastieraTouch
    {
        /// <summary>
        /// Numerica Piena
        /// </summary> 
        NumericaPieno,

        /// <summary>
        /// Numerica Intera
        /// </summary> 
        NumericaIntero,

        /// <summary>
        /// Numerica Decimale
        /// </summary> 
        NumericaDecimale,

        /// <summary>
        /// Alfanumerica
        /// </summary> 
        Alfanumerica,

        /// <summary>
        /// Numerica Piena
        /// </summary> 
        NumericaPienoDinamica,

        /// <summary>
        /// Numerica Intera
        /// </summary> 
        NumericaInteroDinamica,

        /// <summary>
        /// Numerica Decimale
        /// </summary> 
        NumericaDecimaleDinamica,

        /// <summary>
        /// Alfanumerica
        /// </summary> 
        AlfanumericaDinamica
    }

    /// <summary>
    /// Stile per il numerico
    /// </summary>
    [Serializable]
    public enum StileNumerico
    {
        /// <summary>
        /// Controllo semplice
        /// </summary>
        Standard,

        /// <summary>
        /// Controllo con validazione
        /// </summary>
        ValidazioneInvio,

        /// <summary>
        /// Modalità POS
        /// </summary>
        InputPOS, 

        /// <summary>
        /// Modalità con validazione in POS
        /// </summary>
        InputPOSValidazioneInvio,
    }
       

    /// <summary>
    /// Tasti funzione della tastiera
    /// </summary>
    [Serializable]
    public enum TastiFunzione
    {
        /// <summary>
        /// Tasto Esc
        /// </summary>
        Esc,

        /// <summary>
        /// Tasto F1
        /// </summary>
        F1,

        /// <summary>
        /// Tasto F2
        /// </summary>
        F2,

        /// <summary>
        /// Tasto F3
        /// </summary>
        F3,

        /// <summary>
        /// Tasto F4
        /// </summary>
        F4,

        /// <summary>
        /// Tasto F5
        /// </summary>
        F5,

        /// <summary>
        /// Tasto F6
        /// </summary>
        F6,

        /// <summary>
        /// Tasto F7
        /// </summary>
        F7,

        /// <summary>
        /// Tasto F8
        /// </summary>
        F8,

        /// <summary>
        /// Tasto F9
        /// </summary>
        F9,

        /// <summary>
        /// Tasto F10
        /// </summary>
        F10,

        /// <summary>
        /// Tasto F11
        /// </summary>
        F11,

        /// <summary>
        /// Tasto F12
        /// </summary>
        F12,
    }

    /// <summary>
    /// Direzione di apertura dell'albero
    /// </summary>
    [Serializable]
    public enum TipoAperturaAlbero
    {
        /// <summary>
        /// Apre tutto
        /// </summary>
        Default,

        /// <summary>
        /// Apre l'albero
        /// </summary>
        Albero,

        /// <summary>
        /// Apre il ramo collegato
        /// </summary>
        Ramo
    }

    /// <summary>
    /// Stile per il path
    /// </summary>
    [Serializable]
    public enum StilePath
    {
        /// <summary>
        /// Cartella completa
        /// </summary>
        File,
        
        /// <summary>
        /// Cartella base
        /// </summary>
        Cartella,
    }    

    /// <summary>
    /// Stile per il radio
    /// </summary>
    [Serializable]
    public enum StileRadio
    {
        /// <summary>
        /// Default
        /// </summary>
        Default,

        /// <summary>
        /// Il controllo contiene dei bottoni
        /// </summary>
        Bottone,
    }

    /// <summary>
    /// Stile del suono
    /// </summary>
    [Serializable]
    public enum TipoSuono
    {
        /// <summary>
        /// Nessun suono
        /// </summary>
        Nullo = 0,

        /// <summary>
        /// Suono dell'errore
        /// </summary>
        Errore,

        /// <summary>
        /// Suono dell'avviso
        /// </summary>
        Warning,

        /// <summary>
        /// Suono di notifica
        /// </summary>
        Avviso
    }

    /// <summary>
    /// Tipo di modifica
    /// </summary>
    [Serializable]
    public enum TipoModifica
    {
        /// <summary>
        /// Nuovo
        /// </summary>
        Nuovo = 0,

        /// <summary>
        /// Elimina
        /// </summary>
        Elimina,

        /// <summary>
        /// Modifica
        /// </summary>
        Modifica
    }    

    /// <summary>
    /// Tipi di voci di menu
    /// </summary>
    [Serializable]
    public enum TipoMenuItem
    {
        /// <summary>
        /// Avanti
        /// </summary>
        Avanti,

        /// <summary>
        /// Indietro
        /// </summary>
        Indietro,

        /// <summary>
        /// Separatore
        /// </summary>
        Separatore,

        /// <summary>
        /// Generico
        /// </summary>
        Generico,

        /// <summary>
        /// Contenitore
        /// </summary>
        Contenitore,

        /// <summary>
        /// Client
        /// </summary>
        Client
    }

    /// <summary>
    /// Tipi di finestre di messaggio
    /// </summary>
    [Serializable]
    public enum TipoFinestraMessaggio
    {
        /// <summary>
        /// Il messaggio informa di un errore
        /// </summary>
        Errore,

        /// <summary>
        /// Il messaggio informa di un warning
        /// </summary>
        Warning,

        /// <summary>
        /// Il messaggio informa di alcune informazioni
        /// </summary>
        Informazione,

        /// <summary>
        /// Il messaggio richiede conferme
        /// </summary>
        Conferma,

        /// <summary>
        /// Il messaggio richiede conferme
        /// </summary>
        SiNo,

        /// <summary>
        /// Il messaggio richiede conferme
        /// </summary>
        SiNoAnnulla
    }
    
    /// <summary>
    /// Tipi di messaggi popup
    /// </summary>
    [Serializable]
    public enum TipoMessaggioPopup
    {
        /// <summary>
        /// Il messaggio informa di alcune informazioni
        /// </summary>
        Informazione = 1,

        /// <summary>
        /// Il messaggio informa di un warning
        /// </summary>
        Warning = 2,

        /// <summary>
        /// Il messaggio informa di alcune informazioni di dimensioni ridotte
        /// </summary>
        InformazioneSmall = 3,

        /// <summary>
        /// Il messaggio informa di un warning di dimensioni ridotte
        /// </summary>
        WarningSmall = 4,
    }

    /// <summary>
    /// Tipi di controlli della gui
    /// </summary>
    [Serializable]
    public enum TipoGui
    {
        /// <summary>
        /// Alfanumerico 
        /// </summary>
        ALFANUMERICO = 1,

        /// <summary>
        /// Numerico Pieno
        /// </summary>
        NUMERICOPIENO,

        /// <summary>
        /// Numerico Intero
        /// </summary>
        NUMERICOINTERO,

        /// <summary>
        /// Numerico Decimale
        /// </summary>
        NUMERICODECIMALE,

        /// <summary>
        /// Numerico Unita di misura
        /// </summary>
        NUMERICOUDM,

        /// <summary>
        /// Data
        /// </summary>
        DATA,

        /// <summary>
        /// Etichetta
        /// </summary>
        ETICHETTA,

        /// <summary>
        /// Bottone
        /// </summary>
        BOTTONE,

        /// <summary>
        /// Controllo check
        /// </summary>
        CONTROLLOCHECK,

        /// <summary>
        /// Controllo combo
        /// </summary>
        CONTROLLOCOMBO,

        /// <summary>
        /// Controllo combo associazioni
        /// </summary>
        CONTROLLOASSOCIAZIONE,

        /// <summary>
        /// Controllo radio
        /// </summary>
        CONTROLLORADIO,

        /// <summary>
        /// Etichetta con link
        /// </summary>
        ETICHETTALINK,

        /// <summary>
        /// Lista
        /// </summary>
        LISTA,

        /// <summary>
        /// Griglia
        /// </summary>
        GRIGLIA,

        /// <summary>
        /// Griglia Associativa
        /// </summary>
        GRIGLIAASSOCIATIVA,

        /// <summary>
        /// Lista Albero
        /// </summary>
        LISTAALBERO,

        /// <summary>
        /// Lista Albero con pagine
        /// </summary>
        LISTAALBEROTAB,

        /// <summary>
        /// Elemento grafico
        /// </summary>
        ELEMENTOGRAFICO,

        /// <summary>
        /// Controllo designer
        /// </summary>
        DESIGNER,

        /// <summary>
        /// Controllo grafico
        /// </summary>
        CONTROLLOGRAFICO,

        /// <summary>
        /// Controllo combo con albero
        /// </summary>
        COMBOALBERO,

        /// <summary>
        /// Controllo di stampa
        /// </summary>
        CONTROLLOSTAMPA,

        /// <summary>
        /// Controllo file
        /// </summary>
        CONTROLLOFILE,

        /// <summary>
        /// Tastiera touch
        /// </summary>
        TASTIERATOUCH,

        /// <summary>
        /// Controllo Planimetrico
        /// </summary> 
        CONTROLLOPLANIMETRICO,

        /// <summary>
        /// Controllo colore
        /// </summary>
        CONTROLLOCOLORE,

        /// <summary>
        /// Controllo path
        /// </summary>
        CONTROLLOPATH,

        /// <summary>
        /// Tastiera POS
        /// </summary>
        TASTIERAPOS,

        /// <summary>
        /// Campo di input dei dati su tastiere POS
        /// </summary>
        INPUTPOS,

        /// <summary>
        /// Controllo lettore biometrico
        /// </summary>
        LETTOREBIO,

        /// <summary>
        /// Apparecchiatura Lettore RFID
        /// </summary>
        LETTOREPOS,

        /// <summary>
        /// Contenitore di immagini per colore di fondo
        /// </summary>
        CONTENITOREIMMAGINE,

        /// <summary>
        /// Contenitore Componente MEXALDESK
        /// </summary>
        MEXALDESK,

        /// <summary>
        /// Contenitore Componente BarraProgressione
        /// </summary>
        BARRAPROGRESSIONE,

        /// <summary>
        /// Contenitore componente planning semplificato
        /// </summary>
        PLANNING,

        /// <summary>
        /// Contenitore componente planning completo
        /// </summary>
        PLANNINGADV,

        /// <summary>
        /// Controllo messageBox
        /// </summary>
        CONTROLLOMESSAGEBOX,
        
        /// <summary>
        /// Controllo planning timeline
        /// </summary>
        PLANNINGTIMELINE,

        /// <summary>
        /// Componente RFID
        /// </summary>
        COMPONENTERFID ,

        /// <summary>
        /// Controllo webcam
        /// </summary>
        CONTROLLOWEBCAM,

        /// <summary>
        /// Container Questionario
        /// </summary>
        CONTROLLOQUESTIONARIO,

        /// <summary>
        /// Galleria immagini
        /// </summary>
        CONTROLLOGALLERIAIMMAGINI,

        /// <summary>
        /// Editor HTML
        /// </summary>
        EDITORHTML,

        /// <summary>
        /// Browser
        /// </summary>
        BROWSER,
        
        /// <summary>
        /// Cassa automatica
        /// </summary>
        CASHMATIC,

        /// <summary>
        /// Scanner barcode
        /// </summary>
        BARCODESCANNER,

        /// <summary>
        /// PlanningDG
        /// </summary>
        PLANNINGDG,

        /// <summary>
        /// DisplayPOS
        /// </summary>
        DISPLAYPOS,

        ///<summary>
        ///Scambio File
        /// </summary>
        SCAMBIOFILE
        
    }

    /// <summary>
    /// Tipo di modifica del campo
    /// </summary>
    [Serializable]
    public enum TipoModificaCA
    {
        /// <summary>
        /// Nulla
        /// </summary>
        Nulla,

        /// <summary>
        /// Indagine
        /// </summary>
        Indagine,

        /// <summary>
        /// Ricerca
        /// </summary>
        Ricerca,

        /// <summary>
        /// Xoid
        /// </summary>
        XOID,

        /// <summary>
        /// Cancellazione
        /// </summary>
        Cancellazione,
    }

    /// <summary>
    /// Tipo del bottone
    /// </summary>
    [Serializable]
    public enum TipoBottoneCA
    {
        /// <summary>
        /// Associazione
        /// </summary>
        ASSOCIAZIONE,

        /// <summary>
        /// Ricerca
        /// </summary>
        INDAGINE,
    }    

    /// <summary>
    /// Tipo della casella di contesto
    /// </summary>
    [Serializable]
    public enum TipoCasellaContesto
    {
        /// <summary>
        /// Azione di default di una finestra
        /// </summary>
        AzioneFinestraDefault,

        /// <summary>
        /// Azione speciale di una finestra
        /// </summary>
        AzioneFinestraSpeciale,

        /// <summary>
        /// Azione dinamica di una finestra
        /// </summary>
        AzioneFinestraDinamica,

        /// <summary>
        /// Azione di una scheda
        /// </summary>
        AzioneScheda,

        /// <summary>
        /// Azione dinamica di una scheda
        /// </summary>
        AzioneSchedaDinamica,

        /// <summary>
        /// Azione di un controllo
        /// </summary>
        AzioneControllo,

        /// <summary>
        /// Azione dinamica di un controllo
        /// </summary>
        AzioneControlloDinamica,

        /// <summary>
        /// Improta il testo in campo di associazioni
        /// </summary>
        Associazione,

        /// <summary>
        /// Aiuto
        /// </summary>
        Aiuto,
    }    

    /// <summary>
    /// Visualizzazione dell'immagine
    /// </summary>
    [Serializable]
    public enum TipoVisualizzazioneImmagine
    {
        /// <summary>
        /// Immagine normale
        /// </summary>
        Normale,

        /// <summary>
        /// Immagine stretch
        /// </summary>
        Stretch,

        /// <summary>
        /// Immagine stretch ma para alla larghezza della finestra
        /// </summary>
        Zoom,

        /// <summary>
        /// Immagine centrata
        /// </summary>
        Centrata
    }

    /// <summary>
    /// Tipo di ordinamento delle righe di un Conto
    /// </summary>
    public enum TipoOrdinamentoRigheConto
    {
        /// <summary>
        /// Ordine di inserimento
        /// </summary>
        Predefinito,

        /// <summary>
        /// Per codice
        /// </summary>
        Codice,

        /// <summary>
        /// Per descrizione
        /// </summary>
        Descrizione,

        /// <summary>
        /// Per categoria dell'articolo: nome
        /// </summary>
        CategoriaArticoloNome,

        /// <summary>
        /// Per categoria dell'articolo: descrizione
        /// </summary>
        CategoriaArticoloDescrizione,

        /// <summary>
        /// Per categoria dell'articolo: ordine
        /// </summary>
        CategoriaArticoloOrdine,

        /// <summary>
        /// Per categoria radice dell'articolo: nome
        /// </summary>
        CategoriaRadiceNome,

        /// <summary>
        /// Per categoria radice dell'articolo: descrizione
        /// </summary>
        CategoriaRadiceDescrizione,

        /// <summary>
        /// Per categoria radice dell'articolo: ordine
        /// </summary>
        CategoriaRadiceOrdine,

        /// <summary>
        /// Per categoria statistica dell'articolo: codice
        /// </summary>
        CategoriaStatisticaCodice,

        /// <summary>
        /// Per categoria statistica dell'articolo: descrizione
        /// </summary>
        CategoriaStatisticaDescrizione,

        /// <summary>
        /// Per aliquota iva dell'articolo: codice
        /// </summary>
        AliquotaIvaCodice,

        /// <summary>
        /// Per aliquota iva dell'articolo: percentuale
        /// </summary>
        AliquotaIvaPercentuale,

        /// <summary>
        /// Per prezzo totale
        /// </summary>
        PrezzoTotale,

        /// <summary>
        /// Per numero di pezzi
        /// </summary>
        NumeroPezzi
    }

    /// <summary>
    /// Tipi di stampa con PrintDialog
    /// </summary>
    public enum TipoStampa
    {
        /// <summary>
        /// These are numbered by position. Tabulato is 0, which is also the default of the type,
        /// DettaglioSingolo is 1 and DettaglioMultiplo is 2.
        /// </summary>
        Tabulato,
        DettaglioSingolo,
        DettaglioMultiplo
    }

    /// <summary>
    /// Tavoli e delimitatori (ex Ingombri) sono gli elementi 
    /// Planimetrici utilizzati dal controllo Planimetrico
    /// </summary>
    [Serializable]
    public enum TipoElementoPlanimetrico
    {
        /// <summary>
        /// These are numbered 0 to 3 in this order, with rectangular before round for both tables
        /// and Ingombro elements. TavoloRettangolare is the default. The type is serializable, so
        /// reordering would change what stored values mean.
        /// </summary>
        TavoloRettangolare,

        TavoloTondo,

        /// <summary>
        /// The Ingombro members follow the two table members, so they are 2 and 3.
        /// </summary>
        IngombroRettangolare,

        IngombroTondo
    }

    /// <summary>
    /// Costanti utili al controllo grafico per impostare i campi nella 
    /// layout corrente mantenendo la geometria originale dei
    /// campi (se impostato)
    /// </summary>
    public enum TipoMantenimentoCampiLayout
    {
        /// <summary>
        ///Per tutti i campi di tipo
        /// Alfanumerico, Lista, Check, Griglia, 
        /// Numerico Pieno, Intero, Decimale e Data 
        /// non viene mantenuta la dimensione assegnata dalla
        /// creazione della pagina ma viene calcolata a seconda
        /// del rapporto tra la grandezza della pagina e quella
        /// attuale
        /// </summary>
        Nessuno = 0,

        /// <summary>
        /// Per tutti i campi di tipo Grafico 
        /// non viene mantenuta la dimensione assegnata dalla
        /// creazione della pagina ma viene calcolata a seconda
        /// del rapporto tra la grandezza della pagina e quella
        /// attuale
        /// </summary>
        Grafici = 0x2,

        /// <summary>
        /// Per tutti i campi di tipo Gauge 
        /// non viene mantenuta la dimensione assegnata dalla
        /// creazione della pagina ma viene calcolata a seconda
        /// del rapporto tra la grandezza della pagina e quella
        /// attuale
        /// </summary>
        Gauge = 0x4,
    }

    /// <summary>
    /// Validazione del campo : si ha la validazione
    /// di tale campo alla perdita del suo focus oppure 
    /// in modo accodabile (automatico)
    /// </summary>
    [Serializable]
    public enum TipoValidazioneCampo
    {
        /// <summary>
        /// Nessuna validazione
        /// </summary>
        NULLA,

        /// <summary>
        /// Validazione accodabile
        /// </summary>
        ACCODABILE,

        /// <summary>
        /// Validazione alla exit del campo
        /// </summary>
        PERDITAFOCUS,

        /// <summary>
        /// Validazione al variare del carattere
        /// </summary>
        CARATTERE
    }

    /// <summary>
    /// Validazione della griglia
    /// </summary>
    [Serializable]
    public enum TipoValidazioneGriglia
    {
        /// <summary>
        /// Nessuna validazione
        /// </summary>
        Nulla = 0,

        /// <summary>
        /// Validazione al cambio focus sulla colonna a lookup associativa
        /// </summary>
        Associativa,

        /// <summary>
        /// Validazione della cella
        /// </summary>
        Cella,

        /// <summary>
        /// Validazione della riga con o messaggio o nuova entry
        /// </summary>
        Riga,

        /// <summary>
        /// Validazione della tabella
        /// </summary>
        Tabella,
    }

    /// <summary>
    /// Notifica di selezione del campo
    /// </summary>
    [Serializable]
    public enum TipoNotificaSelezione
    {
        /// <summary>
        /// Nessuna notifica
        /// </summary>
        NULLA,

        /// <summary>
        /// Notifica accodabile
        /// </summary>
        ACCODABILE,

        /// <summary>
        /// Notifica immediata
        /// </summary>
        IMMEDIATA,
    }

    /// <summary>
    /// Dimensione della immagine dell'appuntamento giornaliero su planning
    /// </summary>
    [Serializable]
    public enum TipoVisualizzazioneAppuntamentiGiornalieri
    {
        /// <summary>
        /// Nessuna icona
        /// </summary>
        Nessuno,

        /// <summary>
        /// Icona piccola
        /// </summary>
        Piccolo,

        /// <summary>
        /// Icona media
        /// </summary>
        Medio,

        /// <summary>
        /// Icona grande
        /// </summary>
        Grande
    }

    /// <summary>
    /// Valore di ritorno dell'esito 
    /// </summary>
    public enum ValoreEsito
    {
        /// <summary>
        /// Ok is 0, so a ValoreEsito that is never assigned, such as a fresh field or
        /// default(ValoreEsito), reads as Ok. Ko is 1 and Warning is 2. These are plain members,
        /// not bits, so one result holds exactly one of them. A member added before Ok would change
        /// what the default means.
        /// </summary>
        Ok, Ko, Warning
    }

    /// <summary>
    /// Tipo di selezione della combo ad albero
    /// </summary>
    public enum TipoSelezioneComboAlbero
    {
        /// <summary>
        /// Abilita solo le foglie
        /// </summary>
        SoloFoglie,

        /// <summary>
        /// Abilita foglie e nodi intermedi
        /// </summary>
        FoglieENodiIntermedi,

        /// <summary>
        /// Abilita tutti i nodi
        /// </summary>
        Completa
    }

    /// <summary>
    /// Tipi di errore
    /// </summary>
    public enum TipoErrore
    {
        /// <summary>
        /// Client non connesso al servizio
        /// </summary>
        ClientNonConnesso = 0, 
        
        /// <summary>
        /// Utente o password errati
        /// </summary>
        UtentePasswordErrati,

        /// <summary>
        /// Errore di computazione facade interno
        /// </summary>
        ErroreClient,
        
        /// <summary>
        /// Errore di computazione delle librerie di dominio
        /// </summary>
        ErroreServer,

        /// <summary>
        /// Errore dovuto alla sicurezza acceduta
        /// </summary>
        ErroreSicurezza,

        /// <summary>
        /// Utilizzata una versione errata del client
        /// </summary>
        VersioneClientErrata,

        /// <summary>
        /// Richiesta multipla nella stessa sessione
        /// </summary>
        RichiestaMultiplaInSessione,
    }

    /// <summary>
    /// Tipi di cassa automatica supportate
    /// </summary>
    public enum TipoCassaAutomatica
    {
        /// <summary>
        /// Cashmatic
        /// </summary>
        CashMatic,

        /// <summary>
        /// Glory
        /// </summary>
        Glory,

        /// <summary>
        /// Cashdro
        /// </summary>
        CashDro,

        /// <summary>
        /// Intrac ICasher
        /// </summary>
        ICasher,

        /// <summary>
        /// Cashlogy
        /// </summary>
        Cashlogy,

        /// <summary>
        /// VNE Cashmatic
        /// </summary>
        VneCashmatic,

        /// <summary>
        /// Ditron Safemoney
        /// </summary>
        DitronSafemoney,

        /// <summary>
        /// VNE diretto
        /// </summary>
        VNEDiretto,

        /// <summary>
        /// Glory diretto
        /// </summary>
        GloryDiretto
    }

    /// <summary>
    /// Tipi di documento fiscale
    /// </summary>
    public enum TipoDocumentoFiscale
    {
        /// <summary>
        /// Scontrino
        /// </summary>
        Scontrino,

        /// <summary>
        /// Fattura
        /// </summary>
        Fattura,

        /// <summary>
        /// Reso
        /// </summary>
        Reso,

        /// <summary>
        /// Annullo
        /// </summary>
        AnnulloRT
    }

    /// <summary>
    /// Tipi di pagamento POS
    /// </summary>
    [Serializable]
    public enum TipoPagamentoPOS
    {
        /// <summary>
        /// Carta di credito
        /// </summary>
        CartaCredito = 1,

        /// <summary>
        /// Bancomat
        /// </summary>
        Bancomat
    }

    /// <summary>
    /// Tipi di operazione biometrica
    /// </summary>
    public enum TipoOperazioneBio
    {
        /// <summary>
        /// Registrazione
        /// </summary>
        Registrazione,

        /// <summary>
        /// Cattura impronta
        /// </summary>
        Cattura
    }

    /// <summary>
    /// Rappresenta il tipo di visualizzazione del Planning
    /// </summary>
    [Serializable]
    public enum TipoVisualizzazionePlanning
    {
        /// <summary>
        /// Giornaliera
        /// </summary>
        Giorno,

        /// <summary>
        /// Settimanale
        /// </summary>
        Settimana,

        /// <summary>
        /// Intervallo di date
        /// </summary>
        Intervallo,

        /// <summary>
        /// Giornaliera custom
        /// </summary>
        GiornoCustom
    }

    /// <summary>
    /// Rappresenta il tipo di visualizzazione del PlanningADV
    /// </summary>
    [Serializable]
    public enum TipoVisualizzazionePlanningADV
    {
        /// <summary>
        /// Giornaliera
        /// </summary>
        Giorno,

        /// <summary>
        /// Settimanale
        /// </summary>
        Settimana,

        /// <summary>
        /// Mensile
        /// </summary>
        Mese,

        /// <summary>
        /// Intervallo di date
        /// </summary>
        Intervallo,

        /// <summary>
        /// Giornaliera custom
        /// </summary>
        GiornoCustom,

        /// <summary>
        /// Intervallo custom
        /// </summary>
        IntervalloCustom
    }
    /// <summary>
    /// Rappresenta il tipo di visualizzazione del Planning DG
    /// </summary>
    [Serializable]
    public enum TipoPlanningDG
    {
        /// <summary>
        /// Dinamico is declared first but holds 1, so default(TipoPlanningDG) and any unassigned
        /// field is DimensioneFissa, not the first member listed. Enum.GetValues also returns
        /// DimensioneFissa first, because it sorts by value and not by declaration order.
        /// </summary>
        Dinamico = 1,

        /// <summary>
        /// This 0 is the default of the type. The type is serializable, so swapping the two numbers
        /// would flip the meaning of every stored or transmitted value.
        /// </summary>
        DimensioneFissa = 0
    }

    /// <summary>
    /// Tipo di valore scambiato dal Planning
    /// </summary>
    [Serializable]
    public enum TipoValorePlanning
    {
        /// <summary>
        /// Nessun valore
        /// </summary>
        Nullo,

        /// <summary>
        /// Valore completo
        /// </summary>
        Completo,

        /// <summary>
        /// Modifica della selezione
        /// </summary>
        ModificaSelezione,

        /// <summary>
        /// Modifica del tipo di visualizzazione
        /// </summary>
        ModificaTipoVisualizzazione,

        /// <summary>
        /// Modifica degli appuntamenti
        /// </summary>
        ModificaAppuntamenti,

        /// <summary>
        /// Modifica di un appuntamento
        /// </summary>
        ModificaAppuntamento,

        /// <summary>
        /// Nuovo appuntamento
        /// </summary>
        NuovoAppuntamento,

        /// <summary>
        /// Cancellazione di un appuntamento
        /// </summary>
        CancellaAppuntamento,

        /// <summary>
        /// Apertura di un appuntamento
        /// </summary>
        ApriAppuntamento,

        /// <summary>
        /// Modifica dell'intervallo
        /// </summary>
        ModificaIntervallo
    }

    /// <summary>
    /// Tipo di valore scambiato dal PlanningADV
    /// </summary>
    [Serializable]
    public enum TipoValorePlanningADV
    {
        /// <summary>
        /// Nessun valore
        /// </summary>
        Nullo,

        /// <summary>
        /// Valore completo
        /// </summary>
        Completo,

        /// <summary>
        /// Modifica della selezione
        /// </summary>
        ModificaSelezione,

        /// <summary>
        /// Modifica del tipo di visualizzazione
        /// </summary>
        ModificaTipoVisualizzazione,

        /// <summary>
        /// Modifica degli appuntamenti
        /// </summary>
        ModificaAppuntamenti,

        /// <summary>
        /// Modifica di un appuntamento
        /// </summary>
        ModificaAppuntamento,

        /// <summary>
        /// Nuovo appuntamento
        /// </summary>
        NuovoAppuntamento,

        /// <summary>
        /// Cancellazione di un appuntamento
        /// </summary>
        CancellaAppuntamento,

        /// <summary>
        /// Apertura di un appuntamento
        /// </summary>
        ApriAppuntamento,

        /// <summary>
        /// Modifica dell'intervallo
        /// </summary>
        ModificaIntervallo,

        /// <summary>
        /// Click su una colonna custom
        /// </summary>
        ClickColonnaCustom
    }

    /// <summary>
    /// Tipo di valore scambiato dal Planning DG
    /// </summary>
    [Serializable]
    public enum TipoValorePlanningDG
    {
        /// <summary>
        /// Nessun valore
        /// </summary>
        Nullo,

        /// <summary>
        /// Valore completo
        /// </summary>
        Completo,

        /// <summary>
        /// Modifica della selezione
        /// </summary>
        ModificaSelezione,

        /// <summary>
        /// Modifica degli elementi da visualizzare
        /// </summary>
        ModificaElementiDaVisualizzare,

        /// <summary>
        /// Visualizzazione delle notifiche
        /// </summary>
        VisualizzaNotifiche
    }

    /// <summary>
    /// Tipi del dragdrop
    /// </summary>
    [Serializable]
    public enum TipoDragDrop
    {
        /// <summary>
        /// Niente
        /// </summary>
        Nullo = 0x0,

        /// <summary>
        /// Partenza via copia
        /// </summary>
        PartenzaCopia = 0x2,

        /// <summary>
        /// Partenza via spostamento
        /// </summary>
        PartenzaSposta = 0x4,

        /// <summary>
        /// Arrivo interno
        /// </summary>
        ArrivoInterno = 0x8,

        /// <summary>
        /// Arrivo esterno
        /// </summary>
        ArrivoEsterno = 0x10,
    }
    /// <summary>
    /// Tipologia del campo associazione
    /// </summary>
    [Serializable]
    public enum TipologiaCA
    {
        /// <summary>
        /// Normale takes 0, so the three tree members are 1, 2 and 3. TipoSelezioneComboAlbero has
        /// SoloFoglie, FoglieENodiIntermedi and Completa at 0, 1 and 2, so a plain cast between the
        /// two types is off by one. For example, AlberoSelezioneFoglie (1) cast to that type gives
        /// FoglieENodiIntermedi, and Normale (0) gives SoloFoglie.
        /// </summary>
        Normale,

        AlberoSelezioneFoglie,

        AlberoSelezioneFoglieNodiIntermedi,

        /// <summary>
        /// The highest value is 3. A cast from an int outside 0 to 3 still succeeds, but it matches
        /// no member.
        /// </summary>
        AlberoSelezioneCompleta,
    }

    /// <summary>
    /// Ancoraggio del campo
    /// </summary>
    public enum TipoAncoraggioCampo
    {
        /// <summary>
        /// Each member other than Default is a single bit, so members can be OR-ed. For example,
        /// Alto | Sinistra is 0x5, and all four sides together are 0xF. The type has no Flags
        /// attribute, so a combination such as 0x5 formats as the number 5 rather than as member
        /// names. Default is 0, the value of an unassigned field. Masking with it always yields 0,
        /// so test it by equality.
        /// </summary>
        Default = 0x0,

        /// <summary>
        /// Alto and Basso are separate bits, as are Sinistra and Destra, so nothing in the type
        /// stops both sides of one axis being set at once.
        /// </summary>
        Alto = 0x1,

        Basso = 0x2,

        Sinistra = 0x4,

        Destra = 0x8
    }

    /// <summary>
    /// Ancoraggio del raggruppamento
    /// </summary>
    public enum TipoAncoraggioRaggruppamento
    {
        // Nullo
        Nullo,

        // Sotto i Tab e Sopra generali
        Alto,

        // Sotto generali e Sopra Tab
        Basso,

        // A sinistra di generali e dei Tab
        Sinistra,

        // A destra di generali e dei Tab
        Destra,

        // Tutto lo spazio restante
        Pieno
    }

    /// <summary>
    /// Tipo della barra di progressione
    /// </summary>
    [Serializable]
    public enum TipoBarraProgressione : int
    {
        /// <summary>
        /// The explicit int base and values fix Avanzamento at 0, which is the default, and
        /// Continua at 1, regardless of declaration order.
        /// </summary>
        Avanzamento = 0,
        Continua = 1
    }
    
    /// <summary>
    /// Indica il tipo di Nodo su un Navigatore
    /// </summary>
    public enum TipoNodoNavigatore
    {
        /// <summary>
        /// Nodo Cartella Entita
        /// </summary>
        CartellaE,

        /// <summary>
        /// Nodo Cartella Indagine
        /// </summary>
        CartellaI,

        /// <summary>
        /// Nodo Entita
        /// </summary>
        Entita,

        /// <summary>
        /// Nodo Indagine
        /// </summary>
        Indagine,

        /// <summary>
        /// Nodo Indagine Utente
        /// </summary>
        IndagineUtente,

        /// <summary>
        /// Nodo Indagine Funzione
        /// </summary>
        IndagineFunzione,
    }
}
