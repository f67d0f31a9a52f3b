/*
 * Holds the selection of a tree-shaped combo cell: the tree of values, the position of the
 * selected node and the selection mode. AggiornaValore merges an incoming change into the previous
 * value, keeping the old tree when the change carries none. CompareTo orders values by the
 * selected node's path.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable]
    public class ValoreComboAlbero : IXmlSerializable, IComparable
    {
        Albero mAlberoValori;
        Albero.PosizioneNodo mNodoSelezionato;
        TipoSelezioneComboAlbero mTipoSelezione;
        private ValoreComboAlbero()
        {
            
        }


        public ValoreComboAlbero(Albero alberoValori, Albero.PosizioneNodo nodoSelezionato, TipoSelezioneComboAlbero tipoSelezione)
        {
            mAlberoValori = alberoValori;
            mNodoSelezionato = nodoSelezionato;
            mTipoSelezione = tipoSelezione;
        }

        public ValoreComboAlbero(Albero alberoValori, Albero.PosizioneNodo nodoSelezionato)
        {
            mAlberoValori = alberoValori;
            mNodoSelezionato = nodoSelezionato;
            mTipoSelezione = TipoSelezioneComboAlbero.SoloFoglie;
        }
        /// <summary>
        /// Carries only a selection, with no tree; AggiornaValore then reuses the tree of the
        /// previous value.
        /// </summary>
        public ValoreComboAlbero(Albero.PosizioneNodo nodoSelezionato)
        {
            mNodoSelezionato = nodoSelezionato;
            mAlberoValori = null;
            mTipoSelezione = TipoSelezioneComboAlbero.SoloFoglie;
        }
        public Albero AlberoValori
        {
            get
            {
                return mAlberoValori;
            }
        }

        public TipoSelezioneComboAlbero TipoSelezione
        {
            get
            {
                return mTipoSelezione;
            }
            set
            {
                mTipoSelezione = value;
            }
        }
        public Albero.PosizioneNodo NodoSelezionato
        {
            get
            {
                return mNodoSelezionato;
            }
        }
        public string CamminoNodoSelezionato
        {
            get
            {
                return mNodoSelezionato.cammino;
            }
        }

        /// <summary>
        /// Si veda l'omonimo metodo della classe ValoreCombo
        /// </summary>
        public static ValoreComboAlbero AggiornaValore(ValoreComboAlbero vecchio, ValoreComboAlbero modifica)
        {
            ValoreComboAlbero nuovo;
            // The selected node and the selection mode always come from modifica; only the tree
            // falls back to the old value's tree when modifica carries none. modifica is
            // dereferenced on both paths, so it must not be null.
            if (vecchio != null)
            {
                Albero alberoValori;
                if (modifica.AlberoValori != null)
                {
                    alberoValori = modifica.AlberoValori;
                }
                else
                {
                    alberoValori = vecchio.AlberoValori;
                }
                nuovo = new ValoreComboAlbero(alberoValori,modifica.NodoSelezionato , modifica.TipoSelezione );
            }
            else
            {
                // With no previous value the result copies modifica's three fields, so the tree
                // may be null.
                nuovo = new ValoreComboAlbero(modifica.AlberoValori, modifica.NodoSelezionato,modifica.TipoSelezione);
            }
            return nuovo;
        }
        /////////////////////////////////////
        // serializazione custom personalizzata 
        /////////////////////////////////////
        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// ReadXml and WriteXml do nothing, so XML serialization neither writes nor restores any
        /// field of this value.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {

        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {

        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders values by ordinal-free string comparison of the selected nodes' cammino paths. A
        /// null argument sorts this value after it, and an argument of another type makes the cast
        /// throw InvalidCastException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj != null)
            {
                return mNodoSelezionato.cammino.CompareTo(((ValoreComboAlbero)obj).mNodoSelezionato.cammino);
            }
            return 1;
        }

        #endregion
    }
}
