/*
 * A DataSet is built in code rather than from a schema file. The constructor creates the single
 * table, the table's constructor adds its columns and makes OpenID the primary key, and the
 * table's overrides make every row it creates a tblOpenRow. Callers get a detached row from
 * NewtblOpenRow, fill its typed properties, then attach it with AddtblOpenRow and later look it up
 * with FindByOpenID. Typed reads all go through one generic getter that refuses DBNull, so a
 * nullable column is tested with its IsXNull method before it is read.
 */
using System;
using System.Data;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// The typed data set of an open: one table, tblOpen, with a row per scanned file keyed by
	/// OpenID. The tag columns allow null, which stands for a frame the file does not have.
	/// </summary>
	public class OpenDS : DataSet
	{
		/// <summary>
		/// Created once in the constructor and returned by tblOpen, so callers always get the same
		/// instance that sits in Tables.
		/// </summary>
		private tblOpenDataTable tabletblOpen;

		public OpenDS()
		{
			DataSetName = "OpenDS";
			tabletblOpen = new tblOpenDataTable();
			// Once added, the table can be reached both through tblOpen and by name through
			// Tables.
			Tables.Add(tabletblOpen);
		}

		public tblOpenDataTable tblOpen
		{
			get { return tabletblOpen; }
		}

		public class tblOpenDataTable : DataTable
		{
			public tblOpenDataTable() : base("tblOpen")
			{
				// OpenID is the only column that refuses DBNull; every other column keeps the
				// AllowDBNull default of true, which is how a frame the file lacks is stored.
				DataColumn id = AddColumn("OpenID", typeof(int));
				id.AllowDBNull = false;
				// A second row with an equal OpenID fails with a ConstraintException when it is
				// added; the PrimaryKey set below enforces the same rule and also lets Rows.Find
				// search on this column.
				id.Unique = true;
				AddColumn("ProcessorName", typeof(string));
				AddColumn("FileName", typeof(string));
				AddColumn("FileLength", typeof(int));
				AddColumn("ReadOnly", typeof(bool));
				AddColumn("CreateTime", typeof(DateTime));
				AddColumn("ModifyTime", typeof(DateTime));
				AddColumn("Dirty", typeof(bool));
				AddColumn("CurrHash", typeof(int));
				AddColumn("LoadHash", typeof(int));
				AddColumn("TagID3V1Version", typeof(decimal));
				AddColumn("TagID3V2Version", typeof(decimal));
				AddColumn("TagTitle", typeof(string));
				AddColumn("TagLeadArtist", typeof(string));
				AddColumn("TagAlbum", typeof(string));
				AddColumn("TagTrack", typeof(string));
				AddColumn("TagYear", typeof(string));
				AddColumn("TagGenre", typeof(int));
				AddColumn("TagComment", typeof(string));
				AddColumn("TagComposer", typeof(string));
				AddColumn("TagOrigArtist", typeof(string));
				AddColumn("TagCopyright", typeof(string));
				AddColumn("TagEncodedBy", typeof(string));
				AddColumn("TagUserUrl", typeof(string));
				AddColumn("TagBand", typeof(string));
				AddColumn("TagConductor", typeof(string));
				AddColumn("TagOwner", typeof(string));
				AddColumn("TagMedia", typeof(string));
				AddColumn("TagPicCount", typeof(int));
				AddColumn("TagLyricCount", typeof(int));
				// FindByOpenID depends on this key, because Rows.Find throws
				// MissingPrimaryKeyException on a table that has none.
				PrimaryKey = new DataColumn[] { id };
			}

			private DataColumn AddColumn(string name, Type type)
			{
				// Columns.Add(name, type) returns the new column, which lets the constructor set
				// the OpenID constraints on it.
				return Columns.Add(name, type);
			}

			/// <summary>
			/// Rows.Count also counts rows marked Deleted until changes are accepted, so this is
			/// not always the number of live files.
			/// </summary>
			public int Count
			{
				get { return Rows.Count; }
			}

			public tblOpenRow this[int index]
			{
				// The index runs over Rows in insertion order; an index outside 0 to Count - 1
				// throws IndexOutOfRangeException.
				get { return (tblOpenRow)Rows[index]; }
			}

			public tblOpenRow NewtblOpenRow()
			{
				// NewRow builds its row through NewRowFromBuilder below, so the cast always holds;
				// the row stays detached until AddtblOpenRow.
				return (tblOpenRow)NewRow();
			}

			public void AddtblOpenRow(tblOpenRow row)
			{
				// Rows.Add checks the constraints here, so a duplicate OpenID, an OpenID left at
				// DBNull, or a row already in a table throws and the row is not added.
				Rows.Add(row);
			}

			public tblOpenRow FindByOpenID(int openID)
			{
				// Rows.Find returns null when no row has the key, and casting null gives null, so
				// the caller has to test the result.
				return (tblOpenRow)Rows.Find(new object[] { openID });
			}

			protected override DataTable CreateInstance()
			{
				// DataTable calls CreateInstance when it clones or copies itself, so a copy is
				// again a tblOpenDataTable whose columns come from the constructor above.
				return new tblOpenDataTable();
			}

			protected override Type GetRowType()
			{
				// Row arrays that DataTable builds, such as the result of Select, are created with
				// this type, so their elements can be cast to tblOpenRow.
				return typeof(tblOpenRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				// Every row the table creates passes through here, which is why the casts in the
				// indexer, NewtblOpenRow and FindByOpenID hold.
				return new tblOpenRow(builder);
			}
		}

		public class tblOpenRow : DataRow
		{
			/// <summary>
			/// Internal, so rows are made only by the table through NewRowFromBuilder and always
			/// belong to its schema.
			/// </summary>
			internal tblOpenRow(DataRowBuilder rb) : base(rb)
			{
			}

			// A null column read through its typed property throws, as in a generated data set;
			// the IsXNull methods tell first.
			private T Get<T>(string column)
			{
				// The column is looked up by name on each access; a misspelt name throws
				// ArgumentException here rather than at compile time.
				object v = this[column];
				if (v == DBNull.Value) {
					// Raised before the cast below is reached, so a missing value surfaces as a
					// StrongTypingException naming the column instead of an InvalidCastException.
					throw new StrongTypingException(string.Format("The value for column '{0}' in table 'tblOpen' is DBNull.", column), null);
				}
				// Unboxing needs the stored type to match T exactly, and the column types set in
				// the table constructor keep it that way: TagGenre stores an int and is read back
				// as int.
				return (T)v;
			}

			private void Put(string column, object value)
			{
				// Value-type setters box their value and so never pass null; null comes only from
				// a string setter given null or from a SetXNull method, and both store DBNull so
				// that the matching IsXNull then returns true.
				this[column] = value ?? DBNull.Value;
			}

			public int OpenID { get { return Get<int>("OpenID"); } set { Put("OpenID", value); } }
			public string ProcessorName { get { return Get<string>("ProcessorName"); } set { Put("ProcessorName", value); } }
			public string FileName { get { return Get<string>("FileName"); } set { Put("FileName", value); } }
			public int FileLength { get { return Get<int>("FileLength"); } set { Put("FileLength", value); } }
			public bool ReadOnly { get { return Get<bool>("ReadOnly"); } set { Put("ReadOnly", value); } }
			public DateTime CreateTime { get { return Get<DateTime>("CreateTime"); } set { Put("CreateTime", value); } }
			public DateTime ModifyTime { get { return Get<DateTime>("ModifyTime"); } set { Put("ModifyTime", value); } }
			public bool Dirty { get { return Get<bool>("Dirty"); } set { Put("Dirty", value); } }
			public int CurrHash { get { return Get<int>("CurrHash"); } set { Put("CurrHash", value); } }
			public int LoadHash { get { return Get<int>("LoadHash"); } set { Put("LoadHash", value); } }
			public decimal TagID3V1Version { get { return Get<decimal>("TagID3V1Version"); } set { Put("TagID3V1Version", value); } }
			public decimal TagID3V2Version { get { return Get<decimal>("TagID3V2Version"); } set { Put("TagID3V2Version", value); } }
			public string TagTitle { get { return Get<string>("TagTitle"); } set { Put("TagTitle", value); } }
			public string TagLeadArtist { get { return Get<string>("TagLeadArtist"); } set { Put("TagLeadArtist", value); } }
			public string TagAlbum { get { return Get<string>("TagAlbum"); } set { Put("TagAlbum", value); } }
			public string TagTrack { get { return Get<string>("TagTrack"); } set { Put("TagTrack", value); } }
			public string TagYear { get { return Get<string>("TagYear"); } set { Put("TagYear", value); } }
			public int TagGenre { get { return Get<int>("TagGenre"); } set { Put("TagGenre", value); } }
			public string TagComment { get { return Get<string>("TagComment"); } set { Put("TagComment", value); } }
			public string TagComposer { get { return Get<string>("TagComposer"); } set { Put("TagComposer", value); } }
			public string TagOrigArtist { get { return Get<string>("TagOrigArtist"); } set { Put("TagOrigArtist", value); } }
			public string TagCopyright { get { return Get<string>("TagCopyright"); } set { Put("TagCopyright", value); } }
			public string TagEncodedBy { get { return Get<string>("TagEncodedBy"); } set { Put("TagEncodedBy", value); } }
			public string TagUserUrl { get { return Get<string>("TagUserUrl"); } set { Put("TagUserUrl", value); } }
			public string TagBand { get { return Get<string>("TagBand"); } set { Put("TagBand", value); } }
			public string TagConductor { get { return Get<string>("TagConductor"); } set { Put("TagConductor", value); } }
			public string TagOwner { get { return Get<string>("TagOwner"); } set { Put("TagOwner", value); } }
			public string TagMedia { get { return Get<string>("TagMedia"); } set { Put("TagMedia", value); } }
			public int TagPicCount { get { return Get<int>("TagPicCount"); } set { Put("TagPicCount", value); } }
			public int TagLyricCount { get { return Get<int>("TagLyricCount"); } set { Put("TagLyricCount", value); } }

			/// <summary>
			/// A reader pairs each typed getter that may meet a missing frame with its check; for a
			/// row without a genre, IsTagGenreNull returns true and TagGenre throws.
			/// </summary>
			public bool IsTagID3V1VersionNull() { return IsNull("TagID3V1Version"); }
			public bool IsTagID3V2VersionNull() { return IsNull("TagID3V2Version"); }
			public bool IsTagTitleNull() { return IsNull("TagTitle"); }
			/// <summary>
			/// Stores DBNull through Put, which is the same as assigning null to TagTitle.
			/// </summary>
			public void SetTagTitleNull() { Put("TagTitle", null); }
			public bool IsTagLeadArtistNull() { return IsNull("TagLeadArtist"); }
			public void SetTagLeadArtistNull() { Put("TagLeadArtist", null); }
			public bool IsTagAlbumNull() { return IsNull("TagAlbum"); }
			public void SetTagAlbumNull() { Put("TagAlbum", null); }
			public bool IsTagTrackNull() { return IsNull("TagTrack"); }
			public void SetTagTrackNull() { Put("TagTrack", null); }
			public bool IsTagYearNull() { return IsNull("TagYear"); }
			public void SetTagYearNull() { Put("TagYear", null); }
			public bool IsTagGenreNull() { return IsNull("TagGenre"); }
			public bool IsTagCommentNull() { return IsNull("TagComment"); }
			public void SetTagCommentNull() { Put("TagComment", null); }
			public bool IsTagComposerNull() { return IsNull("TagComposer"); }
			public void SetTagComposerNull() { Put("TagComposer", null); }
			public bool IsTagOrigArtistNull() { return IsNull("TagOrigArtist"); }
			public void SetTagOrigArtistNull() { Put("TagOrigArtist", null); }
			public bool IsTagCopyrightNull() { return IsNull("TagCopyright"); }
			public void SetTagCopyrightNull() { Put("TagCopyright", null); }
			public bool IsTagEncodedByNull() { return IsNull("TagEncodedBy"); }
			public void SetTagEncodedByNull() { Put("TagEncodedBy", null); }
			public bool IsTagUserUrlNull() { return IsNull("TagUserUrl"); }
			public void SetTagUserUrlNull() { Put("TagUserUrl", null); }
			public bool IsTagBandNull() { return IsNull("TagBand"); }
			public void SetTagBandNull() { Put("TagBand", null); }
			public bool IsTagConductorNull() { return IsNull("TagConductor"); }
			public void SetTagConductorNull() { Put("TagConductor", null); }
			public bool IsTagOwnerNull() { return IsNull("TagOwner"); }
			public void SetTagOwnerNull() { Put("TagOwner", null); }
			public bool IsTagMediaNull() { return IsNull("TagMedia"); }
			public void SetTagMediaNull() { Put("TagMedia", null); }
		}
	}
}
