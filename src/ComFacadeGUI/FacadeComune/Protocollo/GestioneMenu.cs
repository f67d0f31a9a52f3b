using System;

namespace ComFacadeGUI.FacadeComune.Protocollo
{
    /// <summary>
    /// Oggetto della barra del menu
    /// </summary>
    [Serializable]
    public class ComBarraMenu : Oggetto
    {
        #region Costruttori

        /// <summary>
        /// Costruttore senza parametri
        /// </summary>
        public ComBarraMenu() : base() { }

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="path">X path dell'oggetto da costruire</param>
        public ComBarraMenu(string path)
            : base(path)
        {
        }

        #endregion

        /// <summary>
        /// Aggiunta di un elemento alla barra del menu
        /// </summary>
        /// <param name="datiElemento">Elemento da aggiungere. Sono supportate solo le proprietà di oggetto nuovo o distrutto.</param>
        /// <returns>L'operazione solitamente non viene resa nota al chiamante</returns>
        public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
        {
            // Only the two new/destroyed flags are accepted, and they go to ImpostaNuovoDistrutto.
            // Any other id throws, so a menu bar holds no other properties. valoreElemento must be
            // a boxed bool or the cast throws.
            if ((string)datiElemento.idElemento == "propdistruttocomfacgui"
                || (string)datiElemento.idElemento == "propnuovocomfacgui")
            {
                ImpostaNuovoDistrutto((string)datiElemento.idElemento, (bool)datiElemento.valoreElemento);
            }
            else
                throw new Exception("Errore interno");
            // The caller is not told the outcome of the operation.
            return TipoRisposta.NonImpostato;
        }
    }

    /// <summary>
    /// Oggetto della barra degli strumenti dell'ActiveX
    /// </summary>
    [Serializable]
    public class ComBarraStrumenti : Oggetto
    {
        #region Costruttori

        /// <summary>
        /// Costruttore senza parametri
        /// </summary>
        public ComBarraStrumenti() : base() { }

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="path">X path dell'oggetto da costruire</param>
        public ComBarraStrumenti(string path)
            : base(path)
        {
        }

        #endregion

        /// <summary>
        /// Aggiunta di un elemento alla barra degli strumenti
        /// </summary>
        /// <param name="datiElemento">Elemento da aggiungere. Sono supportate solo le proprietà di oggetto nuovo o distrutto.</param>
        /// <returns>L'operazione solitamente non viene resa nota al chiamante</returns>
        public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
        {
            // Same rule as ComBarraMenu: only the two new/destroyed flags are accepted and any
            // other id throws.
            if ((string)datiElemento.idElemento == "propdistruttocomfacgui"
                || (string)datiElemento.idElemento == "propnuovocomfacgui")
            {
                ImpostaNuovoDistrutto((string)datiElemento.idElemento, (bool)datiElemento.valoreElemento);
            }
            else
                throw new Exception("Errore interno");
            return TipoRisposta.NonImpostato;
        }
    }

    /// <summary>
    /// Oggetto del bottone
    /// </summary>
    [Serializable]
    public class ComBottone : Oggetto
    {
        #region Costruttori

        /// <summary>
        /// Costruttore senza parametri
        /// </summary>
        public ComBottone() : base()
        {
            // A button has no inner objects. This overrides any value the base constructor may
            // give oggettiInterni.
            oggettiInterni = null;
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="path">X path dell'oggetto da costruire</param>
        public ComBottone(string path)
            : base(path)
        {
            // Same as the parameterless constructor: no inner objects.
            oggettiInterni = null;
        }

        #endregion

        /// <summary>
        /// Besides the two new/destroyed flags, a button accepts ProprietaMenuItem ids as
        /// properties. Any other id type throws.
        /// </summary>
        public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
        {
            // Compares exact runtime types, so the branch is chosen by the id's type, not its
            // value.
            if (datiElemento.idElemento.GetType() == typeof(ProprietaMenuItem))
            {
                // A repeated property overwrites the stored value instead of being added a second
                // time.
                if (proprieta.Contains(datiElemento.idElemento))
                    proprieta[datiElemento.idElemento] = datiElemento.valoreElemento;
                else
                    proprieta.Add(datiElemento.idElemento, datiElemento.valoreElemento);
            }
            else if (datiElemento.idElemento.GetType() == typeof(string))
            {
                // A string id is accepted only when it is one of the two flags, as for menu and
                // tool bars.
                if ((string)datiElemento.idElemento == "propdistruttocomfacgui"
                    || (string)datiElemento.idElemento == "propnuovocomfacgui")
                {
                    ImpostaNuovoDistrutto((string)datiElemento.idElemento, (bool)datiElemento.valoreElemento);
                }
                else
                    throw new Exception("Errore interno");
            }
            else
                throw new Exception("Errore interno");

            return TipoRisposta.NonImpostato;
        }
    }
}
