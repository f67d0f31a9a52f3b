/*
 * Plain data holders for an automatic cash machine: StatoCassaAutomatica gathers totals,
 * per-denomination levels, errors and a date range, and LivelloCassetto pairs one denomination
 * with a quantity.
 */
using System;
using System.Collections.Generic;
using frwsys;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable]
    public class  StatoCassaAutomatica
    {
        /// <summary>
        /// Get-only reference to a dictionary created at field initialization, so callers fill it
        /// in place instead of replacing it.
        /// </summary>
        public Dictionary<decimal , int> Livelli 
        {
            get
            {
                return mLivelli;
            }
        }
        public List<string> Errori
        {
            get
            {
                return mErrori;
            }
        }
        public decimal TotaleStackerBanconote
        {
            get;set;
        }

        public decimal TotaleCassettoMonete
        {
            get;set;
        }
        public decimal Totale
        {
            get;set;
        }
        public decimal TotalePagamenti
        {
            get;set;
        }
        public decimal TotaleInseritoClienti
        {
            get;set;
        }
        public decimal TotaleResto
        {
            get;set;
        }
        public decimal TotaleInserito
        {
            get;set;
        }
        public decimal TotaleRestituito
        {
            get;set;
        }

        public DateTime DaData
        {
            get;set;
        }
        public DateTime AData
        {
            get;set;
        }
        private List<string> mErrori = new List<string>();
        private Dictionary<decimal, int> mLivelli = new Dictionary<decimal,int>();

        public StatoCassaAutomatica()
        {
            // AData copies DaData so that the range starts and ends at the same instant; two
            // separate DateTime.Now reads could differ.
            DaData = DateTime.Now;
            AData = DaData;
        }
    }
    [Serializable]
    public class LivelloCassetto
    {
        public decimal Taglio 
        {
            get;
            // Taglio can be changed only from inside this assembly, while Quantita is freely
            // settable.
            internal set;
        }
        public int Quantita
        {
            get;set;
        }
        public LivelloCassetto(decimal taglio , int quantita)
        {
            Taglio = taglio;
            Quantita = quantita;
        }
    }

}
