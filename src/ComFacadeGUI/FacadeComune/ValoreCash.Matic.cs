/*
 * Carries one automatic cash-machine command and its reply between layers as a Base64 string, and
 * turns a raw machine status reply into a readable report in the chosen language. A request is
 * built with the payment constructor or with the generic command constructor, and a reply with the
 * constructor that takes the paid amount and state. Serializza turns either one into Base64 text
 * through BinaryFormatter, and Deserializza rebuilds it, accepting only the types its nested
 * binder allows. GetStatoCassa walks the hopper and recycler dictionaries of a VNEDiretto status
 * reply, sums coins and notes, and uses GetErrore to turn machine error codes into localized text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using frwsys;
namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// One class serves as both request and reply. The request constructors fill id, cassa type,
    /// command, command value, paths, address and operator. The reply constructor fills only
    /// Pagato, Stato, the messages and the output value, so on a reply every other field stays at
    /// its default.
    /// </summary>
    [Serializable]
    public class ValoreCashMatic
    {
        private decimal mImporto;
        private decimal mPagato;
        private string mPercorsoIn;
        private string mPercorsoOut;
        private string mIndirizzo;
        StatoLettorePOS mStato;
        TipoCassaAutomatica mTipoCassaAutomatica;
        private string mMessaggio;
        private string mMessaggioPopup;
        private bool mStampaMessaggio;
        private string mId;
        private ComandoCassaAutomatica mComandoCassaAutomatica;
        /// <summary>
        /// Command payload. For Pagamento it is the amount as a boxed decimal, which Importo
        /// unboxes; for other commands it is whatever object the caller passed.
        /// </summary>
        private object mValoreComando;
        private object mValoreOutput;
        private string mOperatore;
        /// <summary>
        /// No constructor sets this field; it changes only through the ProprietaAggiuntive
        /// property.
        /// </summary>
        private object mProprietaAggiuntive;
        /// <summary>
        /// No constructor sets this field, so every new object starts as ItalianoBase until the
        /// property is assigned. Like every other field, it is written out by Serializza.
        /// </summary>
        private Lingua mLingua = Lingua.ItalianoBase;
        public Lingua Lingua
        {
            get { return mLingua; }
            set { mLingua = value; }
        }
        /// <param name="id">Deve essere un valore univoco per ogni comando e visibile agli strati superiori della gui</param>
        public ValoreCashMatic(string id , TipoCassaAutomatica tipoCassaAutomatica, decimal importo, string percorsoIn, string percorsoOut, string indirizzo, string operatore = "")
        {
            mId = id;
            mTipoCassaAutomatica = tipoCassaAutomatica;
            // The amount is stored boxed in mValoreComando rather than in a field of its own, so
            // Importo can read it back only while the command is Pagamento.
            mValoreComando = importo;
            // A new payment request starts as DaEseguire. The generic command constructor does not
            // set mStato, so there it keeps the enum's default value.
            mStato = StatoLettorePOS.DaEseguire;
            mPercorsoIn = percorsoIn;
            mPercorsoOut = percorsoOut;
            mIndirizzo = indirizzo;
            mComandoCassaAutomatica = ComandoCassaAutomatica.Pagamento;
            mOperatore = operatore;
        }
        public ValoreCashMatic(string id , TipoCassaAutomatica tipoCassaAutomatica, ComandoCassaAutomatica comando, object valoreComando, string percorsoIn, string percorsoOut, string indirizzo, string operatore = "")
        {
            // Payment requests must go through the first constructor, which guarantees that
            // mValoreComando holds a decimal. A Pagamento built here with any other object would
            // make the Importo getter's unboxing cast throw.
            if(comando == ComandoCassaAutomatica.Pagamento)
                throw new Exception("Per utilizzare il comando Pagamento utilizzare il costruttore apposito");

            mId = id;
            mTipoCassaAutomatica = tipoCassaAutomatica;
            mPercorsoIn = percorsoIn;
            mPercorsoOut = percorsoOut;
            mIndirizzo = indirizzo;
            mComandoCassaAutomatica = comando;
            mValoreComando = valoreComando;
            mOperatore = operatore;
        }
        /// <summary>
        /// Reply constructor. It leaves id, paths, address, operator and command at their defaults;
        /// messaggioPopup defaults to an empty string and valoreRitorno to null.
        /// </summary>
        public ValoreCashMatic(decimal pagato, StatoLettorePOS stato, string messaggio, bool stampaMessaggio, string messaggioPopup = "",object valoreRitorno = null)
        {
            mPagato = pagato;
            mStato = stato;
            mMessaggio = messaggio;
            mStampaMessaggio = stampaMessaggio;
            mMessaggioPopup = messaggioPopup;
            mValoreOutput = valoreRitorno;
        }
        /// <summary>
        /// Serializes the whole object, every field included, into a Base64 string that
        /// Deserializza turns back into an object.
        /// </summary>
        public string Serializza()
        {
            string valoreCifrato = string.Empty;
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // serializzo il frame
                formatter.Serialize(ms, (ValoreCashMatic)this);
                // questo posizionamento è necessario
                ms.Position = 0;
                // Serialize leaves the stream position at the end, which is why the stream is
                // rewound first. The buffer is sized to the whole stream so that the single Read
                // copies every serialized byte.
                byte[] pacchetto = new byte[ms.Length];
                // leggo nel pacchetto i dati dentro il buffer
                ms.Read(pacchetto, 0, Convert.ToInt32(ms.Length));
                // Base64 turns the binary payload into plain text; Deserializza reverses exactly
                // this encoding.
                valoreCifrato = Convert.ToBase64String(pacchetto);

            }
            return valoreCifrato;
        }
        /// <summary>
        /// Text that is not valid Base64 makes Convert.FromBase64String throw FormatException. A
        /// payload whose root object is not a ValoreCashMatic fails the final cast.
        /// </summary>
        public static ValoreCashMatic Deserializza(string valore)
        {
            ValoreCashMatic valoreProcessato = null;
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder is consulted for each type named in the payload. It throws
                // SerializationException for any type outside the allowed set, which aborts the
                // deserialization.
                formatter.Binder = new BinderCashMatic();
                byte[] pacchetto = Convert.FromBase64String(valore);
                ms.Write(pacchetto, 0, pacchetto.Length);
                // Rewinds after writing; otherwise Deserialize would start reading at the end of
                // the stream.
                ms.Position = 0;
                valoreProcessato = (ValoreCashMatic)formatter.Deserialize(ms);
            }
            return valoreProcessato;
        }

        /// <summary>
        /// Maps each type name found in a serialized payload to a Type, but only when
        /// TipoConsentito accepts that type.
        /// </summary>
        private sealed class BinderCashMatic : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Resolves the type from its assembly-qualified name. A name that does not resolve
                // gives null and is rejected just like a disallowed type.
                Type tipo = Type.GetType(typeName + ", " + assemblyName);
                if (tipo == null || !TipoConsentito(tipo))
                    throw new SerializationException("Tipo non consentito: " + typeName);
                return tipo;
            }

            /// <summary>
            /// Allowed types are arrays of allowed elements, primitives, enums, string, decimal,
            /// DateTime, object, any type from this class's own assembly, and generic types from
            /// System.Collections.Generic or Nullable&lt;&gt; whose type arguments are all allowed.
            /// Example: Dictionary&lt;string, object&gt; passes because its namespace is
            /// System.Collections.Generic and both string and object pass.
            /// </summary>
            private static bool TipoConsentito(Type tipo)
            {
                // Arrays are judged by their element type, recursively, so int[][] is reduced to
                // int.
                if (tipo.IsArray)
                    return TipoConsentito(tipo.GetElementType());
                if (tipo.IsPrimitive || tipo.IsEnum || tipo == typeof(string) || tipo == typeof(decimal) || tipo == typeof(DateTime) || tipo == typeof(object))
                    return true;
                // Every type declared in the same assembly as ValoreCashMatic is accepted.
                if (tipo.Assembly == typeof(ValoreCashMatic).Assembly)
                    return true;
                if (tipo.IsGenericType && (tipo.Namespace == "System.Collections.Generic" || tipo.GetGenericTypeDefinition() == typeof(Nullable<>)))
                {
                    foreach (Type arg in tipo.GetGenericArguments())
                        if (!TipoConsentito(arg))
                            return false;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Read-only after construction. The reply constructor never sets it, so a reply carries
        /// the enum's default value.
        /// </summary>
        public ComandoCassaAutomatica Comando
        {
            get
            {
                return mComandoCassaAutomatica;
            }
        }
        public object ValoreComando
        {
            get
            {
                return mValoreComando;
            }
        }
        public object ProprietaAggiuntive
        {
            get
            {
                return mProprietaAggiuntive;
            }
            set
            {
                mProprietaAggiuntive = value;
            }
        }
        public object ValoreOutput
        {
            get
            {
                return mValoreOutput;
            }
            set
            {
                mValoreOutput = value;
            }
        }
        public string Id
        {
            get
            {
                return mId;
            }
        }
        /// <summary>
        /// The getter returns 0 unless the command is Pagamento; in that case it unboxes
        /// mValoreComando, which must be a boxed decimal. The setter writes mValoreComando whatever
        /// the command, replacing the payload of a non-payment command while the getter still
        /// returns 0.
        /// </summary>
        public decimal Importo
        {
            get
            {
              decimal value = default(decimal);
                if(mComandoCassaAutomatica == ComandoCassaAutomatica.Pagamento)
                    value = (decimal)mValoreComando;
                return value;
            }
            set
            {
                mValoreComando = value;
            }
        }
        public decimal Pagato
        {
            get
            {
                return mPagato;
            }
        }
        public string PercorsoIn
        {
            get
            {
                return mPercorsoIn;
            }
        }
        public string PercorsoOut
        {
            get
            {
                return mPercorsoOut;
            }
        }
        public string Indirizzo
        {
            get
            {
                return mIndirizzo;
            }
        }
        public string Operatore
        {
            get
            {
                return mOperatore;
            }
        }
        public StatoLettorePOS Stato
        {
            get
            {
                return mStato;
            }
            set
            {
                mStato = value;
            }
        }
        public string Messaggio
        {
            get
            {
                return mMessaggio;
            }
        }
        public string MessaggioPopup
        {
            get
            {
                return mMessaggioPopup;
            }
        }
        public bool StampaMessaggio
        {
            get
            {
                return mStampaMessaggio;
            }
        }

        public TipoCassaAutomatica TipoCassa
        {
            get
            {
                return mTipoCassaAutomatica;
            }
        }

        /// <summary>
        /// Only for VNEDiretto: a numeric value is looked up as resource ERRVNE plus that number,
        /// falling back to the ERRVNEGenerico template with the number as {0}. A non-numeric value
        /// is returned unchanged. Example: "12" looks up ERRVNE12, and if that resource is empty
        /// the result is ERRVNEGenerico formatted with 12. Any other cassa type, or a null or empty
        /// value, yields an empty string.
        /// </summary>
        public static string GetErrore(TipoCassaAutomatica tipoCassa, string valoreErrore , Lingua lingua)
        {
            string statoErrore = string.Empty;
            if(!string.IsNullOrEmpty(valoreErrore) && tipoCassa == TipoCassaAutomatica.VNEDiretto)
            {
                // provo a vedere se posso estrarre gli errori in senso numerico
                int valore;
                if(int.TryParse(valoreErrore, out valore))
                {
                     statoErrore = MultilinguaAsm.GetRisorsa("ERRVNE" + valoreErrore, lingua);
                     if(string.IsNullOrEmpty(statoErrore))
                     {
                         statoErrore = string.Format(MultilinguaAsm.GetRisorsa("ERRVNEGenerico", lingua), valoreErrore);
                     }
                }
                else
                {
                    statoErrore = valoreErrore;
                }
            }
            return statoErrore;
        }

        /// <summary>
        /// Only for VNEDiretto; any other type returns an empty string without touching val. val
        /// must be a Dictionary&lt;string, object&gt; holding "hopper" and "recycler"
        /// sub-dictionaries, otherwise the casts throw InvalidCastException and the lookups throw
        /// KeyNotFoundException. Every amount arrives in cents and is divided by 100.
        /// </summary>
        public static string GetStatoCassa(TipoCassaAutomatica tipo, string valuta, Lingua lingua , object val)
        {
            string risultato = string.Empty;
            List<string> erroriTeminale = new List<string>();
            if(tipo == TipoCassaAutomatica.VNEDiretto)
            {
                Dictionary<string, object> risultatoStato = (Dictionary<string, object>)val;

                StringBuilder sb = new StringBuilder();

                Dictionary<string, object> risultatoReciclatore   = (Dictionary<string, object>)risultatoStato["recycler"];
                Dictionary<string, object> risultatoHopper = (Dictionary<string, object>)risultatoStato["hopper"];


                decimal totaleCoinCassetto = 0;
                decimal totalCoinHopper = 0;
                // Stays "OK" unless a "mess" entry carries something else that GetErrore maps to
                // non-empty text.
                string hopperError = "OK";
                // Entries are handled in the dictionary's enumeration order, which is also the
                // order of the per-coin lines. Keys other than the ones tested below are ignored.
                foreach(KeyValuePair<string, object> valoriProdotti in risultatoHopper)
                {
                    if(valoriProdotti.Key == "mess")
                    {
                        // The cast expects a string, so a non-string message value throws
                        // InvalidCastException.
                        if(!string.Equals((string)valoriProdotti.Value, "OK"))
                        {
                            // tratto gli errori
                            string statoErrore = ValoreCashMatic.GetErrore(tipo, Convert.ToString(valoriProdotti.Value), lingua);
                            if(!string.IsNullOrEmpty(statoErrore))
                                hopperError = statoErrore;
                        }
                    }
                    else if(valoriProdotti.Key == "stacker")
                    {
                        // stacker is the coin cashbox total in cents; for example 1250 becomes
                        // 12.50.
                        totaleCoinCassetto = Convert.ToDecimal(valoriProdotti.Value) / 100;
                    }
                    else if(valoriProdotti.Key == "error")
                    {
                        // non testo mi serve per l'errore vedo lo stato e basta 
                    }
                    // devo lavorare sulle monete
                    else if(valoriProdotti.Key == "moneta_1")
                    {
                        // 0.01:
                        int valMoneta =  Convert.ToInt32(valoriProdotti.Value);
                        // With valuta "EUR" and a count of 40 this appends the line "EUR0.01: 40".
                        sb.AppendFormat("{0}0.01: {1}", valuta , valMoneta).AppendLine();
                        // Each moneta_N key holds the count of coins worth N cents. For example,
                        // moneta_1 with 40 adds 0.40 and moneta_200 with 3 adds 6.00.
                        totalCoinHopper += (((decimal)1 / 100) * ((decimal)valMoneta));
                    }
                    else if(valoriProdotti.Key == "moneta_2")
                    {
                        // 0.02:
                        int valMoneta =  Convert.ToInt32(valoriProdotti.Value);
                        sb.AppendFormat("{0}0.02: {1}", valuta , valMoneta).AppendLine();
                        totalCoinHopper += (((decimal)2 / 100) * ((decimal)valMoneta));
                    }
                    else if(valoriProdotti.Key == "moneta_5")
                    {
                        // 0.05:
                        int valMoneta =  Convert.ToInt32(valoriProdotti.Value);
                        sb.AppendFormat("{0}0.05: {1}", valuta , valMoneta).AppendLine();
                        totalCoinHopper += (((decimal)5 / 100) * ((decimal)valMoneta));
                    }
                    else if(valoriProdotti.Key == "moneta_10")
                    {
                        // 0.1:
                        int valMoneta =  Convert.ToInt32(valoriProdotti.Value);
                        sb.AppendFormat("{0}0.10: {1}", valuta , valMoneta).AppendLine();
                        totalCoinHopper += (((decimal)10 / 100) * ((decimal)valMoneta));
                    }
                    else if(valoriProdotti.Key == "moneta_20")
                    {
                        // 0.2:
                        int valMoneta =  Convert.ToInt32(valoriProdotti.Value);
                        sb.AppendFormat("{0}0.20: {1}", valuta , valMoneta).AppendLine();
                        totalCoinHopper += (((decimal)20 / 100) * ((decimal)valMoneta));
                    }
                    else if(valoriProdotti.Key == "moneta_50")
                    {
                        // 0.5:
                        int valMoneta =  Convert.ToInt32(valoriProdotti.Value);
                        sb.AppendFormat("{0}0.50: {1}", valuta , valMoneta).AppendLine();
                        totalCoinHopper += (((decimal)50 / 100) * ((decimal)valMoneta));
                    }
                    else if(valoriProdotti.Key == "moneta_100")
                    {
                        // 1:
                        int valMoneta =  Convert.ToInt32(valoriProdotti.Value);
                        sb.AppendFormat("{0}1.00: {1}", valuta , valMoneta).AppendLine();
                        totalCoinHopper += (((decimal)100 / 100) * ((decimal)valMoneta));
                    }
                    else if(valoriProdotti.Key == "moneta_200")
                    {
                        // 2:
                        int valMoneta =  Convert.ToInt32(valoriProdotti.Value);
                        sb.AppendFormat("{0}2.00: {1}", valuta , valMoneta).AppendLine();
                        totalCoinHopper += (((decimal)200 / 100) * ((decimal)valMoneta));
                    }
                }

                #region Monete

                // The two inserts at index 0 run in reverse order: the heading ends up first, then
                // CR-LF, then the coin lines gathered in the loop. They are inserted rather than
                // appended because the hopper total is known only after the loop.
                sb.Insert(0, "\r\n");

                // The "N" format adds group separators and uses the current culture's default
                // number of decimals.
                sb.Insert(0, string.Format(MultilinguaAsm.GetRisorsa("MoneteInRicicloPar", lingua) , valuta , totalCoinHopper.ToString("N")) );

                // mettiamo lo stato
                sb.AppendFormat(MultilinguaAsm.GetRisorsa("StatoHopper", lingua) , hopperError).AppendLine();

                sb.AppendFormat(MultilinguaAsm.GetRisorsa("MoneteInCassaPar", lingua), valuta, totaleCoinCassetto).AppendLine();

                // Coin grand total is cashbox plus hopper; for example 12.50 + 0.40 = 12.90.
                sb.AppendFormat(MultilinguaAsm.GetRisorsa("TotaleMonetePar", lingua), valuta, totaleCoinCassetto + totalCoinHopper).AppendLine();

                sb.AppendLine();
                #endregion
                //  Ora mi vedo le banconote

                decimal totaleBanconotaReciclo = 0;
                decimal totaleBanconotaStacker = 0;
                string banconoteCisterna1 = string.Empty;
                string banconoteCisterna2 = string.Empty;
                string reciclatoreError = "OK";
                foreach(KeyValuePair<string, object> valoriProdotti in risultatoReciclatore)
                {
                    if(valoriProdotti.Key == "mess")
                    {
                        if(!string.Equals((string)valoriProdotti.Value, "OK"))
                        {
                            // tratto gli errori
                            string statoErrore = ValoreCashMatic.GetErrore(tipo, Convert.ToString(valoriProdotti.Value), lingua);
                            if(!string.IsNullOrEmpty(statoErrore))
                                reciclatoreError = statoErrore;
                        }
                    }
                    else if(valoriProdotti.Key == "stacker")
                    {
                        // Note stacker total, also in cents.
                        totaleBanconotaStacker = Convert.ToDecimal(valoriProdotti.Value)/100;
                    }
                    else if(valoriProdotti.Key == "error")
                    {
                        // non tratto non mi serve 
                    }
                    else if (valoriProdotti.Key == "banconota_1")
                    {
                        // Each banconota_N entry is itself a dictionary, with the note value in
                        // cents under "valore" and the count under "quantita". For example, valore
                        // 1000 with quantita 3 gives a 10.00 note and adds 30.00. A missing key
                        // throws KeyNotFoundException.
                        Dictionary<string, object> banconote = (Dictionary<string, object>)valoriProdotti.Value;
                        decimal valoreBanconota = Convert.ToDecimal(banconote["valore"]) / 100;
                        int quantita = Convert.ToInt32(banconote["quantita"]);
                        banconoteCisterna1 = string.Format(MultilinguaAsm.GetRisorsa("ReciclatorePar", lingua), new object[]{ 
                                                            "1",
                                                             valuta , valoreBanconota.ToString("#0.00") , quantita});

                        totaleBanconotaReciclo += valoreBanconota * quantita;
                    }
                    else if (valoriProdotti.Key == "banconota_2")
                    {
                        Dictionary<string, object> banconote = (Dictionary<string, object>)valoriProdotti.Value;
                        decimal valoreBanconota = Convert.ToDecimal(banconote["valore"]) / 100;
                        int quantita = Convert.ToInt32(banconote["quantita"]);
                        banconoteCisterna2 = string.Format(MultilinguaAsm.GetRisorsa("ReciclatorePar", lingua), new object[] {
                                                            "2" ,
                                                             valuta , valoreBanconota.ToString("#0.00") , quantita});

                        totaleBanconotaReciclo += valoreBanconota * quantita;
                    }
                }
                sb.AppendFormat(MultilinguaAsm.GetRisorsa("BanconoteInRicicloPar", lingua), valuta, totaleBanconotaReciclo).AppendLine();

                // A drum missing from the reply leaves its text empty, so an empty line is still
                // appended in its place.
                sb.AppendLine(banconoteCisterna1);
                sb.AppendLine(banconoteCisterna2);

                sb.AppendFormat(MultilinguaAsm.GetRisorsa("StatoRecycler", lingua), reciclatoreError).AppendLine();

                sb.AppendFormat(MultilinguaAsm.GetRisorsa("StackerBanconotePar", lingua), valuta, totaleBanconotaStacker).AppendLine();

                sb.AppendFormat(MultilinguaAsm.GetRisorsa("TotaleBanconotePar", lingua), valuta, totaleBanconotaReciclo + totaleBanconotaStacker).AppendLine();

                sb.AppendLine();

                // Grand total: notes in recycler and stacker plus coins in cashbox and hopper.
                sb.AppendFormat(MultilinguaAsm.GetRisorsa("TotalePar", lingua), valuta, totaleBanconotaReciclo + totaleBanconotaStacker + totaleCoinCassetto + totalCoinHopper).AppendLine();

                if(erroriTeminale.Count > 0)
                {
                    foreach(string errTerminale in erroriTeminale)
                    {
                        sb.AppendLine(errTerminale);
                    }
                }
                
                risultato = sb.ToString();
            }

           return risultato;
        }
    }
}
