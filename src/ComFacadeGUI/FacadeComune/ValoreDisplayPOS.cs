using System;


namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Classe di valore per un display proprietario di una cassa aggiunta al POS
    /// </summary>
    [Serializable]
    public class ValoreDisplayPOS
    {
        /// <summary>
        /// Enumerazione del tipo di modifica apportata al display
        /// </summary>
        public enum TipoModifica
        {
            /// <summary>
            /// Nessuna di quelle descritte in questa enumerazione
            /// </summary>
            Nulla,

            /// <summary>
            /// E' stato premuto un tasto tastiera e il buffer è stato modificato
            /// </summary>
            TastoTastiera,

            /// <summary>
            /// E' stata modificata la lista degli storni
            /// </summary>
            DettaglioStorni,

            /// <summary>
            /// E' stata modificata la lista dei pagamenti
            /// </summary>
            DettaglioPagamento,

            /// <summary>
            /// E' stato premuto il tasto totale e quindi è cambiato il totale
            /// </summary>
            TastoTotale
        }

        /// <summary>
        /// Only these two strings start empty. Valuta, TastoTastiera, Pagamenti and Messaggi start
        /// null, the amounts start at zero, and Modifica starts at Nulla, its first member.
        /// </summary>
        public ValoreDisplayPOS()
        {
            BufferTastiera = string.Empty;
            ScontoDesc = string.Empty;
        }

        /// <summary>
        /// Attiva la gestione del tasto totale
        /// </summary>
        public bool AttivaTastoTotale { get; set; }
        public decimal TotaleMerce { get; set; }
        public decimal ScontoEuro { get; set; }
        public string ScontoDesc { get; set; }
        public decimal Storni { get; set; }
        public decimal TotaleDaPagare { get; set; }
        public PagamentoDiplay[] Pagamenti { get; set; }
        public decimal Resto { get; set; }
        public decimal Sospeso { get; set; }
        public string[] Messaggi { get; set; }
        public string BufferTastiera { get; set; }
        public string Valuta { get; set; }
        public TipoModifica Modifica { get; set; }
        public int NumPagModifica { get; set; }
        public string TastoTastiera { get; set; }
    }

    /// <summary>
    /// Struttura per la visualizzazione dei pagamenti sul display proprietario della cassa virtuale (utilizzata in ValoreDisplayPOS)
    /// </summary>
    [Serializable]
    public class PagamentoDiplay
    {
        /// <summary>
        /// Inizializza una nuova istanza della struttura
        /// </summary>
        public PagamentoDiplay(int numero, string tipo, decimal importo)
        {
            // No parameterless constructor is declared, so every instance must be built with
            // number, description and amount together.
            Numero = numero;
            Tipo = tipo;
            Importo = importo;
        }

        /// <summary>
        /// Numero di riga
        /// </summary>
        public int Numero { get; set; }

        /// <summary>
        /// Descrizione del pagamento
        /// </summary>
        public string Tipo { get; set; }

        /// <summary>
        /// Importo del pagamento
        /// </summary>
        public decimal Importo { get; set; }
    }
}
