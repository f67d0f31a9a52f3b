using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Descrive la posizione del campo rispetto all'oggetto mouse
    /// </summary>
    [Serializable()]
    public struct InfoSupplemetariDragDrop
    {
        /// <summary>
        /// Rappresenta attraverso le corrispondenti Griglie la gerarchia del campo
        /// come attributo omologo all'identificativo del campo sul client
        /// A e' una griglia casuale, B un esempio di collapse in G1, C in G2 e D in G3
        /// [A,B,C,D]
        /// </summary>
        public object posizione;
    }
}
