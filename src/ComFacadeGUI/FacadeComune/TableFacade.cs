/*
 * Bundles a DataTable with its print data (subtotals, print title, key and master column names)
 * and an optional list of detail tables, and is serializable so the whole object can be passed by
 * value.
 */
using System;
using System.Collections;
using System.Data;

namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
	/// Tabella inviata dal server al client (liste, fonti di stampa e di grafico) con i dati di stampa
	/// </summary>
	[Serializable()]
	public class TableFacade
	{
		private DataTable mTabella;
		private FrwSubTotali mSubTotali;
		private string mTitoloStampa;
		private string mNomeColonnaChiave;
		private string mNomeColonnaMaster;
		/// <summary>
		/// Neither constructor sets this, so Detail stays null until a caller assigns it.
		/// </summary>
		private ArrayList mDetail;

		/// <summary>
		/// Table-only form: no subtotals, and empty strings rather than null for the title and both
		/// column names.
		/// </summary>
		public TableFacade(DataTable tabella)
			: this(tabella, null, string.Empty, string.Empty, string.Empty)
		{
		}

		public TableFacade(DataTable tabella, FrwSubTotali subTotali, string titoloStampa, string nomeColonnaChiave, string nomeColonnaMaster)
		{
			mTabella = tabella;
			mSubTotali = subTotali;
			mTitoloStampa = titoloStampa;
			mNomeColonnaChiave = nomeColonnaChiave;
			mNomeColonnaMaster = nomeColonnaMaster;
		}

		public DataTable Tabella
		{
			get { return mTabella; }
		}

		public FrwSubTotali SubTotali
		{
			get { return mSubTotali; }
		}

		public string TitoloStampa
		{
			get { return mTitoloStampa; }
		}

		/// <summary>
		/// Unlike the title, both column names can be changed after construction.
		/// </summary>
		public string NomeColonnaChiave
		{
			get { return mNomeColonnaChiave; }
			set { mNomeColonnaChiave = value; }
		}

		public string NomeColonnaMaster
		{
			get { return mNomeColonnaMaster; }
			set { mNomeColonnaMaster = value; }
		}

		/// <summary>
		/// Tabelle di dettaglio (TableFacade)
		/// </summary>
		public ArrayList Detail
		{
			get { return mDetail; }
			set { mDetail = value; }
		}
	}
}
