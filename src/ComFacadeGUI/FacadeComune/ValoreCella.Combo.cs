using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Holds a combo value in one of two forms: an index into ListaValori, or a new text that is
    /// not in the list yet. A non-empty mNuovoValore marks the second form.
    /// </summary>
    [Serializable]
    public class ValoreCombo : IXmlSerializable, IComparable
    {
        System.Collections.IList mListaValori;
        int mIndiceSelezionato;
        string mNuovoValore;
        private ValoreCombo() { }
        /// <summary>
        /// GUI: Valore che rappresenta gli indici della combo inseriti nella lista valori
        /// </summary>
        /// <param name="indiceSelezionato"></param>
        public ValoreCombo(int indiceSelezionato) 
        {
            // The list stays null in this form, so IsListaValoriModificabile must not be called on
            // it. AggiornaValore takes the list from the old value instead.
            this.mListaValori = null;
            this.mIndiceSelezionato = indiceSelezionato;
            this.mNuovoValore = string.Empty;
        }
        /// <summary>
        /// GUI: Valore che rappresenta che la combo è stata impostata ma il suo valore non è stato inserito nella lista valori
        /// </summary>
        /// <param name="nuovoValore"></param>
        public ValoreCombo(string nuovoValore) 
        {
            this.mListaValori = null;
            // -1 means no index. IndiceSelezionato throws for this form anyway.
            this.mIndiceSelezionato = -1;
            // An empty string here leaves IsNuovoValore false, so the value acts as index -1 and
            // ValoreSelezionato returns empty. A null text counts as a new value, because null
            // differs from string.Empty.
            this.mNuovoValore = nuovoValore;
        }
        /// <summary>
        /// CLIENT: inizializzazione minima per dare ad una combo di un frame definiro la lista iniziale + l'indice selelezionato
        /// </summary>
        public ValoreCombo(int indiceSelezionato, System.Collections.IList listaValori)
        {
            if(listaValori == null)
            {
                // A null list becomes an empty array. Arrays are fixed size, so AggiornaValore
                // refuses to append new texts to it, and every index from 0 up fails the check
                // below.
                mListaValori = new string[] {};
            }
            else
            {
                mListaValori = listaValori;
            }
            this.mIndiceSelezionato = indiceSelezionato;
            this.mNuovoValore = string.Empty;
            // Only the upper bound is checked, so -1 (no selection) passes. With a 3-item list,
            // 0..2 are accepted and 3 throws.
            if(indiceSelezionato >= mListaValori.Count)
            {
                throw new Exception("Valore combo non coerente, il valore indicato non rientra nel range della lista valori");
            }
        }
        public System.Collections.IList ListaValori
        {
            get
            {
                return mListaValori;
            }
        }
        public string NuovoValore
        {
            get
            {
                if(IsNuovoValore)
                {
                    return mNuovoValore;
                }
                throw new Exception("Il valore è un indice di valore nella lista");
            }
        }
        public bool IsNuovoValore
        {
            get
            {
                if (mNuovoValore != string.Empty)
                    return true;
                return false;
            }
        }
        public bool IsListaValoriModificabile
        {
            get
            {
                // Arrays always report IsFixedSize, so a list built from a string[] is never
                // modifiable, while an ArrayList is.
                if (mListaValori.IsFixedSize || mListaValori.IsReadOnly)
                {
                    return false;
                }
                return true;
            }
        }
        public int IndiceSelezionato
        {
            get
            {
                if (!IsNuovoValore)
                {
                    return mIndiceSelezionato;
                }
                throw new Exception("Il valore è un valore nuovo");
            }
        }
        public string ValoreSelezionato
        {
            get
            {
                if(!IsNuovoValore)
                {
                    if (mIndiceSelezionato > -1)
                    {
                        // The cast assumes the list holds strings.
                        return (string)mListaValori[mIndiceSelezionato];
                    }
                    return string.Empty;
                }
                return mNuovoValore;
            }
        }

        /// <summary>
        /// GUI: Aggiorna il valore vecchio della combo facendo girare il nuovo, questo metodo riempie la lista delle combo server side e
        /// lancia un'eccezione nel caso il valore vecchio sia a nuovoValore (un controllo presumibilmente superfluo).
        /// Si rifaccia alla routine per maggiori dettagli...
        /// </summary>
        public static ValoreCombo AggiornaValore(ValoreCombo vecchio, ValoreCombo modifica)
        {
            ValoreCombo nuovo;
            if (vecchio != null)
            {
                if (vecchio.IsNuovoValore)
                {
                    throw new Exception("Il valore vecchio è un nuovo inserimento");
                }
                else
                {
                    System.Collections.IList listaValori;
                    int valoreSelezionato;
                    // controllo se è un inserimento nuova voce di combo
                    if (modifica.IsNuovoValore)
                    {
                        if (vecchio.mListaValori.IsFixedSize || vecchio.mListaValori.IsReadOnly)
                        {
                            throw new Exception("Lista valori non modificabile");
                        }
                        listaValori = vecchio.mListaValori;
                        // The text is appended to the old list in place, so vecchio's list grows
                        // too. IList.Add returns the new item's position, and that becomes the
                        // selection: with 3 items, the new text gets index 3.
                        valoreSelezionato = listaValori.Add(modifica.NuovoValore);
                    }
                    else
                    {
                        // devo controllare se la combo ha spedito la sua lista, se la ha spedita me sincronizzo al volo la mia
                        // questo serve per inserire dinamicamente dei valori
                        if (modifica.ListaValori != null)
                        {
                            // A list sent with the change replaces the stored one, so values can
                            // be inserted dynamically. The range check below uses whichever list
                            // was chosen.
                            listaValori = modifica.ListaValori;
                        }
                        else
                        {
                            listaValori = vecchio.mListaValori;
                        }
                        // controllo che il campo selezionato rientri nel range della lista valori
                        if (modifica.mIndiceSelezionato >= listaValori.Count)
                        {
                            throw new Exception("Valore combo non coerente, il valore indicato non rientra nel range della lista valori");
                        }

                        valoreSelezionato = modifica.mIndiceSelezionato;
                    }

                    // The list is passed on, not copied.
                    nuovo = new ValoreCombo(valoreSelezionato, listaValori);
                }
            }
            else
            {
                if (modifica.IsNuovoValore)
                {
                    // With no old value, a new text starts a one-item ArrayList selected at 0. It
                    // is resizable, so later texts can be appended to it.
                    nuovo = new ValoreCombo(0, new System.Collections.ArrayList { modifica.NuovoValore });
                }
                else
                {
                    // If modifica carries no list, it becomes an empty array, and any index from 0
                    // up throws.
                    nuovo = new ValoreCombo(modifica.mIndiceSelezionato, modifica.ListaValori);
                }
            }
            return nuovo;
        }
        /////////////////////////////////////
        // serializazione custom personalizzata 
        /////////////////////////////////////
        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
           
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
           
        }

        #endregion

        #region IComparable Members

        int IComparable.CompareTo(object obj)
        {
            // Orders by the displayed text. obj must be a ValoreCombo or the cast throws.
            return this.ValoreSelezionato.CompareTo(((ValoreCombo)obj).ValoreSelezionato);
        }

        #endregion
    }
}
