using System;
using System.Collections;
using frwsys;
using System.Xml.Serialization;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Struttura rappresentante un valore di tipo 'ValorePlanimetrico'.
    /// Comparabile tramite interfaccia <see cref="IComparable"/>.
    /// </summary>
    [Serializable]
    public class ValorePlanimetrico : IComparable, ICloneable
    {
        /// <summary>
        /// Rappresenta il tipo di modifica che viene fatta con
        /// la classe ValorePlanimetrico.
        /// Si compone di vari flag.
        /// </summary>
        [Flags]
        public enum TipoModificaVP
        {
            /// <summary>
            /// Each value is a separate bit, so several can be combined with |. Nulla (0) means
            /// there is nothing to apply.
            /// </summary>
            Nulla = 0,
            Elementi = 1,
            FlagModifica = 2,
            FlagSelezione = 4,
            FlagInfoSupplementari = 8,
            Reset = 16,
            Incrementa = 32,
            Decrementa = 64
        };




        /// <summary>
        /// This constant initialises mIsModificaAbilitata, which controls whether the menu is
        /// shown.
        /// </summary>
        private const bool DEFAULT_ISMENUVISIBILE = true;
        
        private const bool DEFAULT_INFOSUPPLEMENTARI_VISIBILITA = true;
        private ArrayList mElementi;
        private string mTesto;
        private byte[] mSfondo;
        private decimal mDimX;
        private decimal mDimY;
        private bool mIsInModifica;
        private bool mMantieniSelezioneMultipla;
        private TipoModificaVP mTipoModifica;
        private Colore mColoreSfondo;
        private bool mAbilitaInfoSupplementari;
        private bool mInfoSupplementariVisibile;
        private bool mIsModificaAbilitata; 
        private bool mIsIncrementoAbilitato;
        private bool mIsIncrementoVisibile;
        private bool mIsZoomVisibile;
        
        
        /// <summary>
        /// Costruisce un'istanza di ValorePlanimetrico.
        /// </summary>
        /// <param name="testo">Stringa che rappresenta testo da visualizzare sopra la planimetria
        /// nel box custom.</param>
        /// <param name="dimX">Valore numerico rappresentante la lunghezza in pixel della planimetria.</param>
        /// <param name="dimY">Valore numerico rappresentante l'altezza in pixel della planimetria.</param>
        /// <param name="sfondo">Array di byte rappresentante la Planimetria stessa.</param>
        public ValorePlanimetrico (string testo, decimal dimX, decimal dimY, byte[] sfondo)
        {
            mTipoModifica = TipoModificaVP.Nulla;
            mTesto = testo;
            // The VettoreNullo.Value instance is stored as null, and the Sfondo getter maps null
            // back to it, so callers never see null. The == on arrays matches only that same
            // instance.
            if (sfondo == VettoreNullo.Value)
            {
                mSfondo = null;
            }
            else
            {
                mSfondo = sfondo;
            }
            mDimX = dimX;
            mDimY = dimY;
            mElementi = new ArrayList();
            mIsInModifica = false;
            mMantieniSelezioneMultipla = false; 
            mColoreSfondo = new Colore();
            mAbilitaInfoSupplementari = false;
            mInfoSupplementariVisibile = DEFAULT_INFOSUPPLEMENTARI_VISIBILITA;
            mIsModificaAbilitata = DEFAULT_ISMENUVISIBILE;
            mIsIncrementoAbilitato = false;
            mIsIncrementoVisibile = false;
            mIsZoomVisibile = false;
        }

        /// <summary>
        /// Builds a change message. Only the flags are copied from modifica; text, background,
        /// colour and dimensions start empty, and the change type comes from the argument.
        /// </summary>
        public ValorePlanimetrico(ValorePlanimetrico modifica, TipoModificaVP tipoModifica)
        {
            mColoreSfondo  = new Colore();
            mTipoModifica=tipoModifica;
            mTesto = string.Empty;
            mSfondo = null;
            mDimX = new decimal();
            mDimY = new decimal();
            mElementi = new ArrayList();
            mIsInModifica = modifica.IsInModifica;
            mMantieniSelezioneMultipla = modifica.MantieniSelezioneMultipla;
            mAbilitaInfoSupplementari = modifica.mAbilitaInfoSupplementari;
            mInfoSupplementariVisibile = modifica.mInfoSupplementariVisibile;
            mIsModificaAbilitata  =modifica.mIsModificaAbilitata;
            mIsIncrementoAbilitato = modifica.mIsIncrementoAbilitato;
            mIsIncrementoVisibile = modifica.mIsIncrementoVisibile;
            mIsZoomVisibile = modifica.mIsZoomVisibile;

           

            // Without the Elementi bit the list stays empty. The elements are cloned so that later
            // edits to modifica do not reach this copy.
            if( (mTipoModifica & TipoModificaVP.Elementi)!= 0)
            {
                foreach (ElementoPlanimetrico e in modifica.Elementi)
                {
                    mElementi.Add(e.Clone());
                }
            }   
        }
        

        /// <summary>
        /// Definisce se potrà o meno incrementare il customOnClick della funzione di zoom
        /// dell'XPlanimetria.
        /// </summary>
        public bool IsIncrementoAbilitato
        {
            get
            {
                return mIsIncrementoAbilitato;
            }
            set
            {
                mIsIncrementoAbilitato = value;
            }
        }

        /// <summary>
        /// Definisce se il tasto di incremento/Decremento viene mostrato o meno.
        /// </summary>
        public bool IsIncrementoVisibile
        {
            get
            {
                return mIsIncrementoVisibile;
            }
            set
            {
                mIsIncrementoVisibile = value;
            }
        }


        /// <summary>
        /// Definisce se il tasto di Zoom è visibile all'interno dell'XPlanimetria
        /// </summary>
        public bool IsZoomVisibile
        {
            get
            {
                return mIsZoomVisibile;
            }
            set
            {
                mIsZoomVisibile = value;
            }
        }

        /// <summary>
        /// Serve per aggiornare il vecchio valore con la modifica...che andrà a
        /// sovrascriverlo.
        /// </summary>
        /// <param name="vecchio"></param>
        /// <param name="modifica"></param>
        /// <returns></returns>
        public static ValorePlanimetrico AggiornaValore(ValorePlanimetrico vecchio, ValorePlanimetrico modifica)
        {

            // With Nulla, the incoming value itself is returned rather than a merge into vecchio.
            if (modifica.TipoModifica == TipoModificaVP.Nulla)
            {
                return modifica;
            }


            // The list reference is taken over, not cloned, so vecchio and modifica then share the
            // same ArrayList.
            if ((modifica.TipoModifica & TipoModificaVP.Elementi) != 0)
            {
                vecchio.mElementi = modifica.Elementi;
            }

         
            // Only the parts whose bit is set are copied. Fields such as IsZoomVisibile or
            // IsIncrementoAbilitato always keep vecchio's values here.
            if ((modifica.TipoModifica & TipoModificaVP.FlagSelezione) != 0)
            {
                vecchio.mMantieniSelezioneMultipla =  modifica.MantieniSelezioneMultipla;
            }

            // This copies only mAbilitaInfoSupplementari. The visibility of the InfoSupplementari
            // button keeps vecchio's value.
            if ((modifica.TipoModifica & TipoModificaVP.FlagInfoSupplementari)!= 0)
            {
                vecchio.mAbilitaInfoSupplementari = modifica.mAbilitaInfoSupplementari;
            }

          

            if ((modifica.TipoModifica & TipoModificaVP.FlagModifica) != 0)
            {
                vecchio.mIsInModifica = modifica.IsInModifica;
            }
            
            // vecchio is changed in place and returned, so it must not be null unless the type is
            // Nulla.
            return vecchio;
        }


        /// <summary>
        /// Definisce il tipo di modifica. Molto utile all'XPlanimetria, perchè, se
        /// non viene impostato questo valore a qualcosa, di -default-, non andrà
        /// a visualizzare/modificare nessuna informazione rispetto a quella già
        /// mostrata.
        /// Più tipi di modifica possono essere legati insieme con un |.
        /// Ad esempio:
        /// myVP.TipoModifica = ValorePlanimetrico.TipoModifica.Elementi | ValorePlanimetrico.TipoModifica.FlagModifica;
        /// </summary>
        public TipoModificaVP TipoModifica
        {
            get
            {
                return mTipoModifica;
            }
            set
            {
                mTipoModifica = value;
            }
        }
        

        /// <summary>
        /// Definisce se l'intero controllo è in modifica o meno
        /// </summary>
        public bool IsInModifica
        {
            get
            {
                return mIsInModifica;
            }
            set
            {
                mIsInModifica = value;
            }
        }


        /// <summary>
        /// Definisce se nella UI, oltre alle varie informazioni di stato, ci sarà
        /// anche la possibilità di visualizzare delle informazioni supplementari
        /// </summary>
        public bool AbilitaInfoSupplementari
        {
            get
            {
                return mAbilitaInfoSupplementari;
            }
            set
            {
                mAbilitaInfoSupplementari = value;
            }
        }


        /// <summary>
        /// Definisce di default se ci sarà o meno il menù
        /// </summary>
        public bool IsModificaAbilitata
        {
            get
            {
                return mIsModificaAbilitata;
            }
            set
            {
                mIsModificaAbilitata = value;
            }
        }

        /// <summary>
        /// Definisce se il bottone "InfoSupplementari" è visibile o meno.
        /// </summary>
        public bool IsVisibileBottoneInfoSupplementari
        {
            get
            {
                return mInfoSupplementariVisibile;
            }
            set
            {
                mInfoSupplementariVisibile = value;
            }
        }

        /// <summary>
        /// Definisce se l'utente può modificare la selezione multipla.
        /// </summary>
        public bool MantieniSelezioneMultipla
        { 
            get
            {
                return mMantieniSelezioneMultipla;
            }
            set
            {
                mMantieniSelezioneMultipla = value;
            }       
        }
     
        /// <summary>
        /// Elementi rappresentanti tutti gli elementi principali della Planimetria.
        /// </summary>
        public ArrayList Elementi
        {
            get
            {
                return mElementi;
            }
        }

        /// <summary>
        /// Testo della Planimetria, è il rimando alle informazioni descrittive.
        /// </summary>
        public string Testo
        {
            get
            {
                return mTesto;
            }
        }

        /// <summary>
        /// Definisce il colore di fondo sopra la planimetria.
        /// </summary>
        public Colore ColoreSfondo
        {
            get
            {
                return mColoreSfondo;
            }
            set
            {
                mColoreSfondo = value;
            }
        }

        /// <summary>
        /// La dimensione in X di tutta la planimetria
        /// </summary>
        public decimal DimX
        {
            get
            {
                return mDimX;
            }
        }

        /// <summary>
        /// La dimensione in Y di tutta la planimetria
        /// </summary>
        public decimal DimY
        {
            get
            {
                return mDimY;
            }
        }

        /// <summary>
        /// Sorgente dati rappresentante l'immagine di sfondo impostata su tutta
        /// la planimetria.
        /// </summary>
        public byte[] Sfondo
        {
            get
            {
                // Maps null back to VettoreNullo.Value, so the result is never null.
                if (mSfondo == null)
                {
                    return VettoreNullo.Value;
                }

                return mSfondo;
            }
        }


        /// <summary>
        /// Comune per tutte le struttura, permette di individuare se due strutture
        /// sono simili o meno.
        /// </summary>
        /// <param name="obj">
        /// Oggetto -che dovrebbe essere una struttura- da confrontare con questo oggetto.
        /// </param>
        /// <returns>-1 se sono dissimili, 0 se sono uguali.</returns>
        public int CompareTo(object obj)
        {
            // Only -1 or 0 is returned, so this tells equal from different and gives no ordering.
            // Null and other types count as different.
            if (obj == null)
            {
                return -1;
            }

            ValorePlanimetrico valoreConfronto = obj as ValorePlanimetrico;
            if (valoreConfronto != null)
            {
                if (DimX != valoreConfronto.DimX ||
                    DimY != valoreConfronto.DimY ||
                    IsInModifica != valoreConfronto.IsInModifica ||
                    Sfondo != valoreConfronto.Sfondo ||
                    Testo != valoreConfronto.Testo ||
                    mColoreSfondo.Valore != valoreConfronto.mColoreSfondo.Valore ||
                    mAbilitaInfoSupplementari != valoreConfronto.mAbilitaInfoSupplementari ||
                    mIsModificaAbilitata != valoreConfronto.mIsModificaAbilitata ||
                    MantieniSelezioneMultipla!=valoreConfronto.MantieniSelezioneMultipla ||
                    mIsIncrementoAbilitato != valoreConfronto.mIsIncrementoAbilitato ||
                    mIsIncrementoVisibile != valoreConfronto.mIsIncrementoVisibile ||
                    mIsZoomVisibile != valoreConfronto.mIsZoomVisibile)
                {
                    return -1;
                }

                // The counts are checked first so that the loop index stays in range for both
                // lists.
                if (Elementi.Count != valoreConfronto.Elementi.Count)
                {
                    return -1;
                }

                // Elements are compared position by position, so the same elements in a different
                // order count as different.
                for (int c = 0; c < Elementi.Count; c++)
                {
                    if (((ElementoPlanimetrico) Elementi[c]).CompareTo(valoreConfronto.Elementi[c]) !=
                        0)
                    {
                        return -1;
                    }
                }

                return 0;
            }

            return -1;
        }


        /// <summary>
        /// Implementazione dell'interfaccia ICloneable, serve per clonare in normale
        /// la struttura, sopratutto gli array, che senza questa implementazione
        /// davano problemi.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Sfondo never returns null. The constructor maps VettoreNullo.Value back to null, so
            // the clone keeps the same background state.
            ValorePlanimetrico vp = new ValorePlanimetrico(Testo, DimX, DimY, Sfondo);
            vp.mColoreSfondo = this.mColoreSfondo;
            vp.mAbilitaInfoSupplementari=this.mAbilitaInfoSupplementari;
            vp.mInfoSupplementariVisibile = this.mInfoSupplementariVisibile;
            vp.mIsModificaAbilitata  = this.mIsModificaAbilitata;
            // TipoModifica is not copied, so the clone starts at Nulla.
            vp.IsInModifica = IsInModifica;
            vp.MantieniSelezioneMultipla = MantieniSelezioneMultipla;
            vp.mIsIncrementoAbilitato = mIsIncrementoAbilitato;
            vp.mIsIncrementoVisibile = mIsIncrementoVisibile;
            vp.mIsZoomVisibile = mIsZoomVisibile;

            // Elements are cloned one by one, so changes to the clone's list do not reach this
            // instance.
            foreach (ElementoPlanimetrico myElem in this.Elementi)
            {
                vp.Elementi.Add((ElementoPlanimetrico) myElem.Clone());
            }


            return vp;
        }
    }
}
