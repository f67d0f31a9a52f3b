/*
 * Const string markers the designer uses as special identifiers. idSchede and idSchedeEsistenti
 * hold the same value, so a string equal to one also equals the other.
 */
namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Identificativi speciali utilizzati dal designer
    /// </summary>
    public struct CostantiDesigner
    {
        public const string idTipigui = "#@!!cm";
        public const string idSchede = "#??!ecm";
        public const string idSchedeEsistenti = "#??!ecm";
        public const string idRaggruppamti = "()%(PLa";
        public const string idColonne = "]$%234";
        public const string pathNuovoElementoInserito = "$%FDS4";
        public const string nomeNuovoElementoInserito = "$%&$%";
    }
}
