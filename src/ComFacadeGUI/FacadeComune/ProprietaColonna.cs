using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta le proprieta della colonna di una griglia
    /// </summary>
    [Serializable()]
    public enum ProprietaColonna
    {
        /// <summary>
        /// Boolean disabilita l'editazione
        /// Campo True o FALSE
        /// [APPLICA]
        /// </summary>
        CELLEDISABILITATE,
        /// <summary>
        /// Permette di modificare il nome di binding della colonna
        /// </summary>
        NOMECOLONNABIND,
        /// <summary>
        /// Boolean indica che la colonna e' polimorfica
        /// </summary>
        ISPOLIMORFICA,
        /// <summary>
        /// Flag per disabilitare il filtro rapido
        /// </summary>
        DISABILITAFILTRORAPIDO,
        /// <summary>
        /// Consente di modificare la parte statica di una colonna
        /// </summary>
        STILE
    }
}
