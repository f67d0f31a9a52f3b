using System;
using System.Text;

namespace BrokerEntitaRemote
{
    /// <summary>
    /// Classe che rappresenta l'ID che identifica univocamente un progressivo
    /// </summary>
    [System.Serializable()]
    public class IDProgressivo
    {
        /// <summary>
        /// Chiavi che compongono l'ID del progressivo
        /// </summary>
        KProgressivo[] priChiaviProgressivo;

        /// <summary>
        /// Nome del progressivo da incrementare, persiste o decrementare
        /// </summary>
        string priNome;

        /// <summary>
        /// Tipo del progressivo
        /// </summary>
        Type mTipo;

        /// <summary>
        /// Data inizio validità del progressivo in incremento/persistenza/decremento.
        /// Se ha valore null, non viene considerata
        /// </summary>
        DateTime? priDa;

        /// <summary>
        /// Data fine validità del progressivo in incremento/persistenza/decremento.
        /// Se ha valore null non viene considerata
        /// </summary>
        DateTime? priA;

        /// <summary>
        /// Crea un nuovo ID di progressivo
        /// </summary>
        /// <param name="chiavi">Le chiavi logiche che compongono il progressivo da incrementare, rimuovere o decrementare</param>
        /// <param name="nome">Identifica il nome del progressivo da incrementare, rimuovere o decrementare</param>
        /// <param name="tipo">Indica il tipo del progressivo</param>
        /// <param name="da">Data di inizio validità del progressivo.</param>
        /// <param name="a">Data fine validità del progressivo.</param>
        public IDProgressivo(KProgressivo[] chiavi,
            string nome, Type tipo, DateTime? da, DateTime? a)
        {
            // The array is stored by reference, not copied. Changes the caller later makes to its
            // elements show through ChiaviProgressivo and ToString.
            priChiaviProgressivo = chiavi;
            priNome = nome;
            // da and a are stored as given; nothing checks that da is earlier than a.
            priDa = da;
            priA = a;
            mTipo = tipo;
        }

        /// <summary>
        /// Crea un nuovo ID di progressivo senza date di validità
        /// </summary>
        /// <param name="chiavi">Le chiavi logiche che compongono il progressivo da incrementare o decrementare</param>
        /// <param name="nome">Identifica il nome del progressivo da incrementare, rimuovere o decrementare</param>
        /// <param name="tipo">Indica il tipo del progressivo</param>
        public IDProgressivo(KProgressivo[] chiavi, string nome, Type tipo)
        {
            priChiaviProgressivo = chiavi;
            priNome = nome;

            // Null for both dates means no validity bound, as the field comments state.
            priDa = null;
            priA = null;

            mTipo = tipo;
        }

        /// <summary>
        /// Riutilizzo modificato della serializzazione
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Example output: "IDProgressivo N E.x=1 E.y=2" for Nome "N" and two keys. Tipo, Da
            // and A are left out, so IDs that differ only in those give the same string.
            StringBuilder valore = new StringBuilder();
            valore.Append("IDProgressivo ");

            valore.Append(Nome);

            // A null key array throws here. An empty array yields only "IDProgressivo " followed
            // by Nome.
            foreach (KProgressivo k in priChiaviProgressivo)
            {
                valore.Append(" ");
                valore.Append(k.ToString());
            }

            return valore.ToString();
        }

        /// <summary>
        /// Restituisce le chiavi di progressivo
        /// </summary>
        public KProgressivo[] ChiaviProgressivo
        {
            // This returns the internal array itself, so writes to its elements change this ID.
            get { return priChiaviProgressivo; }
        }

        /// <summary>
        /// Restituisce il nome del progressivo
        /// </summary>
        public string Nome
        {
            get { return priNome; }
        }

        /// <summary>
        /// Restituisce il tipo del progressivo
        /// </summary>
        public Type Tipo
        {
            get { return mTipo; }
        }

        /// <summary>
        /// Data di inizio validità del progressivo.
        /// </summary>
        public DateTime? Da
        {
            get { return priDa; }
        }

        /// <summary>
        /// Data di fine validità del progressivo.
        /// </summary>
        public DateTime? A
        {
            get { return priA; }
        }

    }
}
