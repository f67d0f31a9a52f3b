using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace ComFacadeGUI.FacadeComune.StruttureComuni
{
	/// <summary>
	/// Tabella tipizzata degli appuntamenti del planning: colonne comuni a DtAppuntamenti e DtAppuntamentiADV.
	/// Viaggia in remoting dentro ValorePlanning e ValorePlanningADV.
	/// </summary>
	[Serializable()]
	public abstract class TabellaAppuntamentiBase : DataTable
	{
		protected TabellaAppuntamentiBase(string nomeTabella)
			: base(nomeTabella)
		{
			// These names must match the strings used by Leggi and by the row setters.
			Columns.Add("XOID", typeof(int));
			Columns.Add("Titolo", typeof(string));
			Columns.Add("Testo", typeof(string));
			Columns.Add("Inizio", typeof(DateTime));
			Columns.Add("Fine", typeof(DateTime));
			Columns.Add("Master", typeof(int));
			Columns.Add("ColonnaCustom", typeof(string));
			Columns.Add("Stato", typeof(int));
			Columns.Add("Tooltip", typeof(string));
		}

		/// <summary>
		/// Costruttore di deserializzazione: colonne e righe arrivano dallo stream
		/// </summary>
		protected TabellaAppuntamentiBase(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// Riga tipizzata di un appuntamento del planning
	/// </summary>
	public abstract class RigaAppuntamentoBase : DataRow
	{
		protected RigaAppuntamentoBase(DataRowBuilder builder)
			: base(builder)
		{
		}

		public int XOID
		{
			get { return Leggi<int>("XOID"); }
			set { this["XOID"] = value; }
		}

		public string Titolo
		{
			get { return Leggi<string>("Titolo"); }
			set { this["Titolo"] = value; }
		}

		public string Testo
		{
			get { return Leggi<string>("Testo"); }
			set { this["Testo"] = value; }
		}

		public DateTime Inizio
		{
			get { return Leggi<DateTime>("Inizio"); }
			set { this["Inizio"] = value; }
		}

		public DateTime Fine
		{
			get { return Leggi<DateTime>("Fine"); }
			set { this["Fine"] = value; }
		}

		public int Master
		{
			get { return Leggi<int>("Master"); }
			set { this["Master"] = value; }
		}

		public string ColonnaCustom
		{
			get { return Leggi<string>("ColonnaCustom"); }
			set { this["ColonnaCustom"] = value; }
		}

		public int Stato
		{
			get { return Leggi<int>("Stato"); }
			set { this["Stato"] = value; }
		}

		public string Tooltip
		{
			get { return Leggi<string>("Tooltip"); }
			set { this["Tooltip"] = value; }
		}

		/// <summary>
		/// Legge il valore della colonna; come nei DataSet generati, DBNull solleva StrongTypingException
		/// (controllare prima con IsNull)
		/// </summary>
		protected T Leggi<T>(string colonna)
		{
			object valore = this[colonna];
			if (valore == DBNull.Value)
				throw new StrongTypingException("Il valore della colonna '" + colonna + "' nella tabella '" + Table.TableName + "' è DBNull.", null);
			// Unboxing needs the exact column type, for example an int column read as int, not
			// long.
			return (T)valore;
		}
	}

	/// <summary>
	/// DataSet degli appuntamenti del planning avanzato (ValorePlanningADV)
	/// </summary>
	[Serializable()]
	public class DsAppuntamentiADV : DataSet
	{
		public DsAppuntamentiADV()
			: base("DsAppuntamentiADV")
		{
			Tables.Add(new DtAppuntamentiADVDataTable());
		}

		/// <summary>
		/// Costruttore di deserializzazione. In formato binario le tabelle arrivano già tipizzate;
		/// in formato XML si ricrea la tabella tipizzata, si aggiunge lo schema ricevuto e si leggono i dati.
		/// </summary>
		protected DsAppuntamentiADV(SerializationInfo info, StreamingContext context)
			: base(info, context, false)
		{
			if (IsBinarySerialized(info, context))
				return;

			// The typed table must exist before the merge. The merge then matches it by name and
			// keeps its class, so DtAppuntamentiADV's cast still works.
			Tables.Add(new DtAppuntamentiADVDataTable());
			DataSet schema = new DataSet();
			schema.ReadXmlSchema(new XmlTextReader(new StringReader((string)info.GetValue("XmlSchema", typeof(string)))));
			// MissingSchemaAction.Add adds to the existing tables any tables or columns in the
			// received schema that are not already there.
			Merge(schema, false, MissingSchemaAction.Add);
			// Rows are read only after the schema is complete, so every incoming column has a
			// destination.
			GetSerializationData(info, context);
		}

		public DtAppuntamentiADVDataTable DtAppuntamentiADV
		{
			// Returns null if no table with this name exists.
			get { return (DtAppuntamentiADVDataTable)Tables["DtAppuntamentiADV"]; }
		}

		[Serializable()]
		public class DtAppuntamentiADVDataTable : TabellaAppuntamentiBase
		{
			public DtAppuntamentiADVDataTable()
				: base("DtAppuntamentiADV")
			{
				// This column is appended after the nine common ones.
				Columns.Add("IsGiornaliero", typeof(bool));
			}

			protected DtAppuntamentiADVDataTable(SerializationInfo info, StreamingContext context)
				: base(info, context)
			{
			}

			public DtAppuntamentiADVRow NewDtAppuntamentiADVRow()
			{
				return (DtAppuntamentiADVRow)NewRow();
			}

			public void AddDtAppuntamentiADVRow(DtAppuntamentiADVRow riga)
			{
				Rows.Add(riga);
			}

			public void RemoveDtAppuntamentiADVRow(DtAppuntamentiADVRow riga)
			{
				Rows.Remove(riga);
			}

			/// <summary>
			/// Clone and Copy call this method, so their copies keep the typed table and typed
			/// rows.
			/// </summary>
			protected override DataTable CreateInstance()
			{
				return new DtAppuntamentiADVDataTable();
			}

			/// <summary>
			/// This makes NewRow return the typed row. The cast in NewDtAppuntamentiADVRow depends
			/// on it.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new DtAppuntamentiADVRow(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(DtAppuntamentiADVRow);
			}
		}

		public class DtAppuntamentiADVRow : RigaAppuntamentoBase
		{
			internal DtAppuntamentiADVRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public bool IsGiornaliero
			{
				get { return Leggi<bool>("IsGiornaliero"); }
				set { this["IsGiornaliero"] = value; }
			}
		}
	}

	/// <summary>
	/// DataSet del planning del gestore ordini (ValorePlanningDG): le tabelle le crea chi compone il valore
	/// </summary>
	[Serializable()]
	public class DSPlanningDG : DataSet
	{
		/// <summary>
		/// Starts with no tables.
		/// </summary>
		public DSPlanningDG()
			: base("DSPlanningDG")
		{
		}

		protected DSPlanningDG(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}

namespace ComFacadeGUI.FacadeComune.StruttureComuni.DsAppuntamenti
{
	/// <summary>
	/// Tabella tipizzata degli appuntamenti del planning semplice (ValorePlanning)
	/// </summary>
	[Serializable()]
	public class DtAppuntamentiDataTable : TabellaAppuntamentiBase
	{
		public DtAppuntamentiDataTable()
			: base("DtAppuntamenti")
		{
		}

		protected DtAppuntamentiDataTable(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public DtAppuntamentiRow NewDtAppuntamentiRow()
		{
			return (DtAppuntamentiRow)NewRow();
		}

		public void AddDtAppuntamentiRow(DtAppuntamentiRow riga)
		{
			Rows.Add(riga);
		}

		public void RemoveDtAppuntamentiRow(DtAppuntamentiRow riga)
		{
			Rows.Remove(riga);
		}

		protected override DataTable CreateInstance()
		{
			return new DtAppuntamentiDataTable();
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new DtAppuntamentiRow(builder);
		}

		protected override Type GetRowType()
		{
			return typeof(DtAppuntamentiRow);
		}
	}

	public class DtAppuntamentiRow : RigaAppuntamentoBase
	{
		internal DtAppuntamentiRow(DataRowBuilder builder)
			: base(builder)
		{
		}
	}
}
