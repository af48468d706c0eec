/*
 * Describes languages for pickers: LanguageItem pairs a code with display text, and LanguageDS is
 * a hand-written typed DataSet whose single table holds the same two string columns. Rows are made
 * with NewtblLanguagesRow, filled through the typed properties, then added with
 * AddtblLanguagesRow.
 */
using System;
using System.Data;

namespace Talritix.NTag
{
	/// <summary>
	/// A language choice: its ISO-639-2 code and the text shown for it.
	/// </summary>
	public class LanguageItem
	{
		private string id;
		private string description;

		public LanguageItem(string id, string description)
		{
			this.id = id;
			this.description = description;
		}

		public string ID { get { return id; } }
		public string Description { get { return description; } }
	}

	/// <summary>
	/// Typed DataSet of language choices: table tblLanguages with LangID and LangDescription.
	/// </summary>
	[Serializable]
	[System.ComponentModel.DesignerCategory("code")]
	public class LanguageDS : DataSet
	{
		private tblLanguagesDataTable tabletblLanguages;

		public LanguageDS()
		{
			DataSetName = "LanguageDS";
			tabletblLanguages = new tblLanguagesDataTable();
			Tables.Add(tabletblLanguages);
		}

		public tblLanguagesDataTable tblLanguages
		{
			get { return tabletblLanguages; }
		}

		public class tblLanguagesDataTable : DataTable
		{
			public tblLanguagesDataTable() : base("tblLanguages")
			{
				// No primary key is set, so duplicate codes are accepted.
				Columns.Add("LangID", typeof(string));
				Columns.Add("LangDescription", typeof(string));
			}

			public int Count
			{
				get { return Rows.Count; }
			}

			public tblLanguagesRow this[int index]
			{
				get { return (tblLanguagesRow)Rows[index]; }
			}

			public tblLanguagesRow NewtblLanguagesRow()
			{
				return (tblLanguagesRow)NewRow();
			}

			public void AddtblLanguagesRow(tblLanguagesRow row)
			{
				Rows.Add(row);
			}

			/// <summary>
			/// DataTable.Clone and Copy call this, so copies stay tblLanguagesDataTable.
			/// </summary>
			protected override DataTable CreateInstance()
			{
				return new tblLanguagesDataTable();
			}

			protected override Type GetRowType()
			{
				return typeof(tblLanguagesRow);
			}

			/// <summary>
			/// Makes NewRow return tblLanguagesRow, which the casts in NewtblLanguagesRow and the
			/// indexer depend on.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new tblLanguagesRow(builder);
			}
		}

		public class tblLanguagesRow : DataRow
		{
			internal tblLanguagesRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string LangID
			{
				// The as cast turns DBNull from an unset cell into null instead of throwing.
				get { return this["LangID"] as string; }
				set { this["LangID"] = value; }
			}

			public string LangDescription
			{
				get { return this["LangDescription"] as string; }
				set { this["LangDescription"] = value; }
			}
		}
	}
}
