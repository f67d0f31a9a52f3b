/*
 * Serializable filter structs: by date, by a between pair, or by a relational operator on a
 * column. Each has a variant that also carries a batteria name. ValoreProgressivi groups four
 * decimal totals.
 */
using System;

namespace BrokerEntitaRemote
{
    [System.Serializable]
    public struct FiltroDT
    {
        public string nomeColonna;
        public frwsys.FiltroDateTime filtro;
        public DateTime valore;
    }

    /// <summary>
    /// Holds the two bounds of a between filter on one column, typed as object.
    /// </summary>
    [System.Serializable]
    public struct FiltroBW
    {
        public string nomeColonna;
        public Object primoValore;
        public Object secondoValore;
    }

    [System.Serializable]
    public struct FiltroColonna
    {
        public string nomeColonna;
        public frwsys.OperatoriRelazionali filtro;
        public Object valore;
    }

    /// <summary>
    /// Same fields as FiltroDT plus a batteria string, which a default struct leaves null.
    /// </summary>
    [System.Serializable]
    public struct FiltroDTBatt
    {
        public string nomeColonna;
        public frwsys.FiltroDateTime filtro;
        public DateTime valore;
        public string batteria;
    }

    [System.Serializable]
    public struct FiltroBWBatt
    {
        public string nomeColonna;
        public Object primoValore;
        public Object secondoValore;
        public string batteria;
    }

    [System.Serializable]
    public struct FiltroColonnaBatt
    {
        public string nomeColonna;
        public frwsys.OperatoriRelazionali filtro;
        public Object valore;
        public string batteria;
    }

    /// <summary>
    /// Four decimal totals; an unset field defaults to 0.
    /// </summary>
    [System.Serializable]
    public struct ValoreProgressivi
    {
        public decimal Carico;
        public decimal Scarico;
        public decimal Inventario;
        public decimal Esistenza;
    }
}
