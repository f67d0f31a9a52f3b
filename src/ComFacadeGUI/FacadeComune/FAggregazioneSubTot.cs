using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Richiesta di calcolo statistico della griglia SubTotale-totale
    /// </summary>
    [Serializable()]
    public enum FAggregazioneSubTot
    {
        /// <summary>
        /// Nessuna operazione di statistica
        /// </summary>
        Nessuna,
        /// <summary>
        /// Conteggio dei record e' quindi un intero
        /// </summary>
        Conteggio,
        /// <summary>
        /// Somma dei record
        /// </summary>
        Somma,
        /// <summary>
        /// Media attributi
        /// </summary>
        Media,
        /// <summary>
        /// Massimo
        /// </summary>
        Massimo,
        /// <summary>
        /// Minimo
        /// </summary>
        Minimo,
        /// <summary>
        /// Percentuale
        /// La percentuale è una media con risultato un decimale ed è di tipo VolWei solo quando hanno un VolWei le colonne base
        /// </summary>
        Percentuale,
        /// <summary>
        /// Funzioni statistiche di varianza
        /// </summary>
        VarianzaCampionaria,
        /// <summary>
        /// Funzioni statistiche di devianza
        /// </summary>
        DevianzaCampionaria,
        /// <summary>
        /// Funzioni statistiche di varianza
        /// </summary>
        Varianza,
        /// <summary>
        /// Funzioni statistiche di devianza
        /// </summary>
        Devianza,
    }
}
