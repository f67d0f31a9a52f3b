using System;
using System.Runtime.Serialization;
using System.Data;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Sono presenti le proprietà per leggere i valori, 
    /// non sono inserite direttamente come propriet'à del valore 
    /// perchè nel caso le fonti grafico siano nuovamente tipizzate, 
    /// non devono cambiare anche le propriet'à
    /// E' serializzabile binarimente
    /// </summary>
    [Serializable()]
    public sealed class ValoreGrafico : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// La tabella da cui estrarre l'eventuale grafico da inviare al client
        /// </summary>
        TableFacade mFonteGrafico;

        /// <summary>
        /// Impostazioni che specificano come disegnare eventualmente il grafico
        /// </summary>
        ImpostazioniGrafico mImpostazioni;

        /// <summary>
        /// Dice se la tabella è nuova e che quindi deve essere serializzata
        /// </summary>
        /// <remarks>
        /// Utile in caso stia ritornando a fine remoting
        /// il contenuto della tabella, se la tabella è
        /// inalterata allora può non venire copiata nuovamente
        /// </remarks>
        bool mIsFonteModificata;

        /// <summary>
        /// Ricrea il valore leggendo la tabella fonte grafico e le impostazioni
        /// </summary>
        /// <param name="info">dati serializzati</param>
        /// <param name="context">ereditato, non usato</param>
        private ValoreGrafico(SerializationInfo info, StreamingContext context)
        {
            // The modified flag is not in the stream, so a rebuilt instance starts with
            // IsFonteModificata false. mFonteGrafico is null whenever the sender skipped the
            // table.
            mFonteGrafico = (TableFacade)info.GetValue("mFonteGrafico", typeof(TableFacade));
            mImpostazioni = (ImpostazioniGrafico)info.GetValue("mImpostazioni", typeof(ImpostazioniGrafico));
        }

        /// <summary>
        /// Inserisce la tabella fonte grafico solo se non nulla e modificata,
        /// in tal caso azzera l'indicatore di modifica
        /// </summary>
        /// <param name="info">dati da serializzare</param>
        /// <param name="context">ereditato, non usato</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Sending the table clears the flag. Serializing the same instance twice sends the
            // table only the first time, unless IsFonteModificata is set back to true in between.
            if (mIsFonteModificata && mFonteGrafico != null)
            {
                info.AddValue("mFonteGrafico", mFonteGrafico);
                mIsFonteModificata = false;
            }
            else
            {
                // The key is still written with a null value, because the deserializing
                // constructor always reads "mFonteGrafico".
                info.AddValue("mFonteGrafico", null);
            }

            //Impostazioni grafico sempre copiate
            info.AddValue("mImpostazioni", mImpostazioni);
        }

        /// <summary>
        /// Prepara per il riporto al client i dati dell'interrogazione,
        /// necessari per disegnare il grafico
        /// </summary>
        /// <param name="fonteGrafico">
        /// tabella da cui ricavare l'immagine
        /// </param>
        /// <param name="impostazioni">
        /// parametri di impostazione del grafico da ricavare
        /// </param>
        public ValoreGrafico(DataTable fonteGrafico, ImpostazioniGrafico impostazioni)
        {
            //Per default quando chiamo è modificata
            this.mIsFonteModificata = true;
            this.mFonteGrafico = new TableFacade(fonteGrafico);
            this.mImpostazioni = impostazioni;
        }

        /// <summary>
        /// Prepara per il riporto al client i dati dell'interrogazione,
        /// necessari per disegnare il grafico
        /// </summary>
        /// <param name="impostazioni">
        /// parametri di impostazione del grafico da ricavare
        /// </param>
        public ValoreGrafico(ImpostazioniGrafico impostazioni)
        {
            // There is no table to send, so the flag starts false and serialization writes null
            // for it.
            this.mIsFonteModificata = false;
            this.mFonteGrafico = null;
            this.mImpostazioni = impostazioni;
        }

        #region Proprietà

        /// <summary>
        /// Restituisce la tabella fonte del grafico
        /// </summary>
        public DataTable FonteGrafico
        {
            get
            {
                // The table may be absent, either because it was never set or because the sender
                // skipped it.
                if (mFonteGrafico == null)
                {
                    return null;
                }
                return mFonteGrafico.Tabella;
            }
        }

        /// <summary>
        /// Valori di configurazione per visualizzare eventualmente il grafico a lato client
        /// </summary>
        public ImpostazioniGrafico Impostazioni
        {
            get { return mImpostazioni; }
            set { mImpostazioni = value; }
        }

        /// <summary>
        /// Dice se la tabella fonte è stata modificata
        /// </summary>
        /// <remarks>
        /// Utile ad esempio in caso di riport al client,
        /// per evitare di ricopiare tabelle grafico inalterate
        /// </remarks>
        public bool IsFonteModificata
        {
            get { return mIsFonteModificata; }
            set { mIsFonteModificata = value; }
        }

        /// <summary>
        /// Dice se la fonte grafico per il momento è nulla
        /// </summary>
        public bool IsFonteNulla
        {
            get
            {
                // Both checks are needed, because a TableFacade can exist while holding a null
                // table.
                return (mFonteGrafico == null || mFonteGrafico.Tabella == null);
            }
        }

        #endregion

    }
}
