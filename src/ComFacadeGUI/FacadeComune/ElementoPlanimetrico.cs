using System;
using System.Xml.Serialization;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Struttura rappresentante un Elemento presente all'interno di una 
    /// struttura ValorePlanimetrica.
    /// Comparabile tramite interfaccia <see cref="IComparable"/>.
    /// </summary>
    [Serializable]
    public class ElementoPlanimetrico : IComparable, ICloneable
    {
        /// <summary>
        /// The constructor leaves Estensione, ColoreCustom and Info1..Info6 at their defaults (null
        /// for the strings) until they are assigned.
        /// </summary>
        private string mEstensione;
        private decimal mPosX;
        private decimal mPosY;
        private decimal mDimX;
        private decimal mDimY;
        private int mAngoloRotazione;
        private TipoElementoPlanimetrico mTipo;
        private string mTesto;
        private StatoInternoEP mStatoInterno;
        private Colore mColoreCustom;
        private StatoBordoEP mStatoBordo;
        private bool mIsAbilitato;
        private string mInfo1;
        private string mInfo2;
        private string mInfo3;
        private string mInfo4;
        private string mInfo5;
        private string mInfo6;
        private int mEvidenziaInfo;
        private string mMessaggioPending;

        /// <summary>
        /// Costruisce un'istanza di ElementoPlanimetrico.
        /// </summary>
        /// <param name="testo">
        /// Indica quale sarà il testo centrato all'interno del BOX
        /// specificato da questo elemento.
        /// </param>
        /// <param name="posX">
        /// Posizione X della planimetria specificata in pixel.
        /// </param>
        /// <param name="posY">
        /// Posizione Y della planimetria specificata in pixel.
        /// </param>
        /// <param name="dimX">
        /// Lunghezza dell'elemento specificata in pixel.
        /// </param>
        /// <param name="dimY">
        /// Altezza dell'elemento specificata in pixel.
        /// </param>
        public ElementoPlanimetrico(string testo, decimal posX, decimal posY, decimal dimX, decimal dimY, TipoElementoPlanimetrico tipo)
        {
            // The constructor defaults are enabled, Normale inner and border state, angle 0,
            // EvidenziaInfo 0 and an empty pending message.
            mTesto = testo;
            mDimX = dimX;
            mDimY = dimY;
            mPosX = posX;
            mPosY = posY;
            mTipo = tipo;
            mIsAbilitato = true;
            mStatoInterno = StatoInternoEP.Normale;
            mStatoBordo = StatoBordoEP.Normale;
            mAngoloRotazione = 0;
            mEvidenziaInfo = 0;
            mMessaggioPending = string.Empty;
        }

        /// <summary>
        /// Testo da visualizzare all'interno dell'elemento.
        /// </summary>
        public string Testo 
        { 
            get
            {
                return mTesto;
            }
            set
            {
                mTesto = value;
            }
        }

        /// <summary>
        /// CompareTo does not compare this value, but Clone copies it.
        /// </summary>
        public string MessaggioPending 
        { 
            get
            {
                return mMessaggioPending;
            }
            set
            {
                mMessaggioPending = value;
            }
                
        }

        /// <summary>
        /// CompareTo does not compare this value, but Clone copies it.
        /// </summary>
        public int EvidenziaInfo     
        { 
            get
            {
                return mEvidenziaInfo;
            }
            set
            {
                mEvidenziaInfo = value;
            }
                
        }

        public string Info1 
        { 
            get
            {
                return mInfo1;
            }
            set
            {
                mInfo1 = value;
            }
                
        }

        public string Info2
        { 
            get
            {
                return mInfo2;
            }
            set
            {
                mInfo2 = value;
            }
                
        }

        public string Info3
        { 
            get
            {
                return mInfo3;
            }
            set
            {
                mInfo3 = value;
            }
                
        }

        public string Info4
        { 
            get
            {
                return mInfo4;
            }
            set
            {
                mInfo4 = value;
            }
                
        }

        public string Info5
        { 
            get
            {
                return mInfo5;
            }
            set
            {
                mInfo5 = value;
            }
                
        }

        public string Info6
        { 
            get
            {
                return mInfo6;
            }
            set
            {
                mInfo6 = value;
            }
                
        }

        /// <summary>
        /// Indica di quanti gradi sarà ruotato l'elemento all'interno della planimetria.
        /// </summary>
        public int AngoloRotazione
        {
            // The value is stored as given, with no normalisation to 0-359 and no sign check.
            get
            {
                return mAngoloRotazione;
            }
            set
            {
                mAngoloRotazione = value;
            }
                
        }

        /// <summary>
        /// Definisce la path impostata su questo elemento per la generazione
        /// della slide STCY.
        /// </summary>
        public string Estensione
        {
            // CompareTo does not compare Estensione, but Clone copies it.
            get
            {
                return mEstensione;
            }
            set
            {
                mEstensione = value;
            }
        }


        /// <summary>
        /// Posizione in X dell'elemento all'interno della planimetria
        /// </summary>
        public decimal PosX
        {
            get
            {
                return mPosX;
            }
            // Positions and sizes are not validated, so negative or zero values are stored as they
            // are.
            set
            {
                mPosX = value;
            }
        }
    
        /// <summary>
        /// Posizione in Y dell'elemento all'interno della planimetria
        /// </summary>
        public decimal PosY
        {
            get
            {
                return mPosY;
            }
            set
            {
                mPosY = value;
            }
        }


        /// <summary>
        /// Dimensione in X dell'elemento all'interno della planimetria
        /// </summary>
        public decimal DimX
        {
            get
            {
                return mDimX;
            }
            set
            {
                mDimX = value;
            }
        }

        /// <summary>
        /// Dimensione in Y dell'elemento all'interno della planimetria
        /// </summary>
        public decimal DimY
        {
            get
            {
                return mDimY;
            }
            set
            {
                mDimY = value;
            }
        }

        /// <summary>
        /// Definisce il tipo dell'elemento corrente.
        /// </summary>
        public TipoElementoPlanimetrico Tipo
        {
            get
            {
                return mTipo;
            }
            set
            {
                mTipo = value;
            }
        }


        /// <summary>
        /// Definisce se l'elemento deve essere abilitato o meno.
        /// </summary>
        public bool IsAbilitato
        {
            get
            {
                return mIsAbilitato;
            }
            set
            {
                mIsAbilitato = value;
            }
        }


        /// <summary>
        /// Definisce che tipo di rappresentazione interne darà
        /// l'elemento. Si riferisce allo Stato Pointer, abilitato ...
        /// </summary>
        public StatoInternoEP StatoInterno
        {
            get
            {
                return mStatoInterno;
            }
            set
            {
                mStatoInterno = value;
            }
        }

        /// <summary>
        /// Definisce quale sarà il colore del BOX -se non dovesse essere influenzato
        /// da eventuali altri colori- nel caso di Stato Normale
        /// </summary>
        public Colore ColoreCustom
        {
            get
            {
                return mColoreCustom;
            }
            set
            {
                mColoreCustom = value;
            }
        }


        /// <summary>
        /// Definisce quale sarà il contorno del BOX
        /// </summary>
        public StatoBordoEP StatoBordo
        {
            get
            {
                return mStatoBordo;
            }
            set
            {
                mStatoBordo = value;
            }
        }


        /// <summary>
        /// Implementazione di IComparable, permette il confronto tra le varie
        /// strutture simili.
        /// </summary>
        /// <param name="obj">
        /// Obj da confrontare con l'oggetto corrente.
        /// </param>
        /// <returns>
        /// -1 se l'oggetto è diverso.
        /// Zero se l'oggetto è uguale.
        /// </returns>
        public int CompareTo(object obj)
        {
            // A null argument counts as different and returns -1, not an ordering.
            if (obj == null)
            {
                return -1;
            }

            // An object of any other type also returns -1 instead of throwing.
            ElementoPlanimetrico ep = obj as ElementoPlanimetrico;
            if (ep != null)
            {
                // Colours are compared through Valore, and strings by content, so two elements
                // built separately with the same data compare as 0.
                if (DimX != ep.DimX ||
                    DimY != ep.DimY ||
                    IsAbilitato != ep.IsAbilitato ||
                    PosX != ep.PosX ||
                    PosY != ep.PosY ||
                    StatoBordo != ep.StatoBordo ||
                    StatoInterno != ep.StatoInterno ||
                    ColoreCustom.Valore != ep.ColoreCustom.Valore ||
                    Testo != ep.Testo ||
                    Tipo != ep.Tipo ||
                    AngoloRotazione !=ep.AngoloRotazione ||
                    Info1 != ep.Info1 ||
                    Info2 != ep.Info2 ||
                    Info3 != ep.Info3 ||
                    Info4 != ep.Info4 ||
                    Info5 != ep.Info5 ||
                    Info6 != ep.Info6)
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }

            return 0;
        }


        /// <summary>
        /// Clone copies every field, including the ones CompareTo ignores, so a clone compares as 0
        /// with its source. ColoreCustom is assigned as it is, not cloned.
        /// </summary>
        public object Clone()
        {
            return new ElementoPlanimetrico(Testo, PosX, PosY, DimX, DimY, Tipo)
                       {
                           IsAbilitato = IsAbilitato, StatoBordo = StatoBordo,
                           StatoInterno = StatoInterno, ColoreCustom = ColoreCustom,
                           Estensione = Estensione, AngoloRotazione = AngoloRotazione,
                           Info1 = Info1, Info2 = Info2, Info3 = Info3,
                           Info4 = Info4, Info5 = Info5, Info6 = Info6,
                           EvidenziaInfo = EvidenziaInfo, MessaggioPending = MessaggioPending
                       };
        }



    }
}
