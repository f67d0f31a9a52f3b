using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene i valori che definiscono lo stato di una riga della Tabella.
    /// OGNI VALORE ABBINATO A UNA FORMATRICE CONCORRE AL PARZIALE DEFINIZIONE DELLA PRIORITA'
    /// </summary>
    [Serializable()]
    public enum StatoRigaTabella
    {
        /// <summary>
        /// Each value from 1 to 16 is used exactly once, out of declaration order: Evidenziato4 to
        /// 6 are 12 to 14, after Grassetto = 11.
        /// </summary>
        Normale = 1,
        Evidenziato1 = 2,
        Evidenziato2 = 3,
        Evidenziato3 = 4,
        Evidenziato4=12,
        Evidenziato5=13,
        Evidenziato6=14,
        SecondoPiano1 = 5,
        SecondoPiano2 = 6,
        SecondoPiano3 = 7,
        Sottolineato = 8,
        Barrato = 9,
        Corsivo = 10,
        Grassetto = 11,
        Ridotto=15,
        RidottoEvidenziato=16
    }

}
