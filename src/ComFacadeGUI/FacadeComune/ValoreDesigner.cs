using System;

using System.Collections;
using frwsys;
using ComFacadeGUI.FacadeComune.Protocollo;
using System.Collections.Specialized;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Insieme di modifiche apportate a delle risposte client/server (classe RispostaInterfaccia)
    /// </summary>
    [Serializable]
    public class ValoreDesigner
    {
        /// <summary>
        /// An instance is either a target (response set, change set null until applied) or a change
        /// set (dictionary set, no response). The constructor used decides which, and only a target
        /// can run EseguiModifica.
        /// </summary>
        RispostaInterfaccia mRispostaInterfaccia;
        HybridDictionary mModifiche;
        bool mNuovaFinestra;
        bool isInserimento;
        ProprietaDesigner proprieta;

        /// <summary>
        /// Inizializza una nuova istanza ValoreDesigner come nuova finestra, se verranno eseguite modifiche tramite l'evento EseguiModifica le varie modifiche verranno applicate alla risposta client/server specificata
        /// </summary>
        /// <param name="rispostaInterfaccia"></param>
        public ValoreDesigner(RispostaInterfaccia rispostaInterfaccia)
        {
            mRispostaInterfaccia = rispostaInterfaccia;
            // Stays null until EseguiModifica completes, when it takes the applied change set.
            mModifiche = null;
            mNuovaFinestra = true;
            IsInserimento = false;
        }

        /// <summary>
        /// Inizializza una nuova istanza ValoreDesigner come istanza di modifiche, questo valore non sarà modificabile tramite l'evento EseguiModifica
        /// </summary>
        /// <param name="modifiche"></param>
        public ValoreDesigner(HybridDictionary modifiche)
        {
            // With no response, EseguiModifica on this instance always throws; it can only be
            // passed as the argument.
            mRispostaInterfaccia = null;
            mModifiche = modifiche;
            mNuovaFinestra = false;
            IsInserimento = false;
        }

        ///<summary>Istanza della risposta che si sta designando</summary>
        public RispostaInterfaccia RispostaInterfaccia
        {
            get
            {
                return mRispostaInterfaccia;
            }
        }

        ///<summary>Insieme di modifiche da applicare alla risposta</summary>
        public IDictionary Modifiche
        {
            get
            {
                return mModifiche;
            }
        }

        ///<summary>True se le modifiche sono state apportate alla prima finestra di lavoro</summary>
        public bool IsNuovaFinestra
        {
            get
            {
                return mNuovaFinestra;
            }
        }

        public bool IsInserimento
        {
            get { return isInserimento; }
            set { isInserimento = value; }
        }


        /// <summary>
        /// Imposta o restituisce le proprietà della maschera.
        /// </summary>
        public ProprietaDesigner Proprieta
        {
            get { return proprieta; }
            set { proprieta = value; }
        }

        /// <summary>
        /// Applica le modifiche ad una risposta specificata
        /// </summary>
        public void EseguiModifica(ValoreDesigner modifiche)
        {
            // Both checks run before any entry is touched, so a rejected call leaves the response
            // unchanged.
            if (RispostaInterfaccia == null)
            {
                throw new ErroreInternoFramework("ValoreDesigner non modificabile");
            }

            // A new-window instance is refused as the argument. An instance that has already
            // completed EseguiModifica is no longer one, so it can be passed on.
            if (modifiche.IsNuovaFinestra)
            {
                throw new ErroreInternoFramework("Modifiche non valide");
            }

            // The change set's dictionary must not be null. Keys are ignored. Entries are applied
            // in the dictionary's enumeration order, and each value must be an Oggetto or the cast
            // throws.
            IDictionaryEnumerator enumerator = modifiche.Modifiche.GetEnumerator();

            while (enumerator.MoveNext())
            {
                Oggetto oggetto = (Oggetto)enumerator.Value;

                // isInserimento ends up reflecting the last entry that sets it; Nulla and Copia
                // leave it as it was.
                switch (oggetto.TipoModifica)
                {
                    case TipoModificaOggetto.Cancella:
                        RispostaInterfaccia.CancellaOggetto(oggetto.Path);
                        isInserimento = false;
                        break;

                    case TipoModificaOggetto.Modifica:
                    case TipoModificaOggetto.SpostaDimensiona:
                        // The object must already exist in the response under this path.
                        RispostaInterfaccia.FindOggetto(oggetto.Path).Merge(oggetto, true, true);
                        isInserimento = false;
                        break;

                    case TipoModificaOggetto.Nuovo:
                    case TipoModificaOggetto.NuovoEsistente:
                        // Add or merge: an existing path is merged instead of added twice. Entries
                        // with an empty path are skipped but still reset isInserimento.
                        if (oggetto.Path != string.Empty)
                        {
                            if (!RispostaInterfaccia.Oggetti.Contains(oggetto.Path))
                            {
                                RispostaInterfaccia.AggiungiOggetto(oggetto);
                            }
                            else
                            {
                                RispostaInterfaccia.FindOggetto(oggetto.Path).Merge(oggetto, true, true);
                            }
                        }
                        isInserimento = false;
                        break;
                    // Same add-or-merge as Nuovo, but marks the instance as being in insertion.
                    case TipoModificaOggetto.Inserimento:
                    case TipoModificaOggetto.SchedaInserita:

                        if (oggetto.Path != string.Empty)
                        {
                            if (!RispostaInterfaccia.Oggetti.Contains(oggetto.Path))
                            {
                                RispostaInterfaccia.AggiungiOggetto(oggetto);
                            }
                            else
                            {
                                RispostaInterfaccia.FindOggetto(oggetto.Path).Merge(oggetto, true, true);
                            }
                        }
                        isInserimento = true;
                        break;
                    case TipoModificaOggetto.Incolla:
                        // Unlike Nuovo, no existence check is made before adding.
                        if (oggetto.Path != string.Empty)
                        {
                            RispostaInterfaccia.AggiungiOggetto(oggetto);
                        }
                        isInserimento = false;
                        break;

                    case TipoModificaOggetto.MoficaNome:
                    case TipoModificaOggetto.ModicaPath:

                        if (oggetto.Path != string.Empty)
                        {
                            // The object is added under its path before the copied path is
                            // removed, so a failed removal still leaves it in place.
                            RispostaInterfaccia.AggiungiOggetto(oggetto);

                            try
                            {
                                RispostaInterfaccia.CancellaOggetto(oggetto.PathOggettoCopiato);
                            }
                            catch
                            {
                                ; // nel caso alcuni versioni del server per caricare le maschere utilizzando alcuni icontrolli (uControlText e uScheda) engono caricate delle informazioni 
                                //dalla banca dati e quindi l'oggetto non è altro che il path dell'oggetto stesso e non è da eliminare. Utilizndo il server new non si verifica l'errore.
                            }
                        }
                        isInserimento = false;
                        break;

                    case TipoModificaOggetto.Nulla:
                        // Do nothing
                        break;

                    case TipoModificaOggetto.Copia:
                        // Do nothing
                        break;

                    // Entries before this one stay applied and nothing is rolled back. The two
                    // fields set below keep their old values.
                    default:
                        throw new ErroreInterno("Caso non previsto");
                }
            }

            // Reached only when every entry was applied. The dictionary reference is shared with
            // the argument, not copied.
            mNuovaFinestra = false;
            mModifiche = modifiche.mModifiche;
        }
    }
}
