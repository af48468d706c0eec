/*
 * Declares a DataSet with one table, tblResults, whose twelve columns are created in code, plus a
 * typed row class with one property per column. The table overrides NewRowFromBuilder and
 * GetRowType so that NewRow produces tblResultsRow instances. That is what lets NewtblResultsRow
 * cast its result. A new row is detached until it is passed to AddtblResultsRow.
 */
using System;
using System.Data;

namespace Talritix.NTag.SimpleWinClient
{
    /// <summary>
    /// Typed data set holding one row per scanned file (table tblResults).
    /// </summary>
    public class ResultsDS : DataSet
    {
        private tblResultsDataTable tabletblResults;

        public ResultsDS()
        {
            DataSetName = "ResultsDS";
            tabletblResults = new tblResultsDataTable();
            Tables.Add(tabletblResults);
        }

        public tblResultsDataTable tblResults
        {
            get { return tabletblResults; }
        }

        /// <summary>
        /// The scan results table; every Tag column may be null.
        /// </summary>
        public class tblResultsDataTable : DataTable
        {
            public tblResultsDataTable() : base("tblResults")
            {
                // These names must match the strings the row properties index by. A renamed column
                // makes the matching property throw ArgumentException at run time.
                Columns.Add("LoadSeq", typeof(int));
                Columns.Add("FileName", typeof(string));
                Columns.Add("FileLength", typeof(long));
                Columns.Add("TagTitle", typeof(string));
                Columns.Add("TagArtist", typeof(string));
                Columns.Add("TagAlbum", typeof(string));
                Columns.Add("TagTrackNum", typeof(string));
                Columns.Add("TagMedia", typeof(string));
                Columns.Add("TagUserUrl", typeof(string));
                Columns.Add("TagPicCount", typeof(int));
                Columns.Add("TagComment", typeof(string));
                Columns.Add("TagUserText", typeof(string));
            }

            public tblResultsRow NewtblResultsRow()
            {
                // The cast holds only because NewRowFromBuilder returns tblResultsRow; without
                // that override it would throw.
                return (tblResultsRow)NewRow();
            }

            public void AddtblResultsRow(tblResultsRow row)
            {
                // The row must come from NewtblResultsRow on this table; until it is added here it
                // is not part of Rows.
                Rows.Add(row);
            }

            /// <summary>
            /// DataTable.NewRow calls this, so each row it creates for this table is a
            /// tblResultsRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new tblResultsRow(builder);
            }

            /// <summary>
            /// Reports the same row type that NewRowFromBuilder creates.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(tblResultsRow);
            }
        }

        /// <summary>
        /// One scanned file.
        /// </summary>
        public class tblResultsRow : DataRow
        {
            internal tblResultsRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Every getter casts the cell directly, so reading a DBNull cell throws
            /// InvalidCastException, for the int and long columns as well as the string ones.
            /// </summary>
            public int LoadSeq { get { return (int)this["LoadSeq"]; } set { this["LoadSeq"] = value; } }
            public string FileName { get { return (string)this["FileName"]; } set { this["FileName"] = value; } }
            public long FileLength { get { return (long)this["FileLength"]; } set { this["FileLength"] = value; } }
            public string TagTitle { get { return (string)this["TagTitle"]; } set { this["TagTitle"] = value; } }
            public string TagArtist { get { return (string)this["TagArtist"]; } set { this["TagArtist"] = value; } }
            public string TagAlbum { get { return (string)this["TagAlbum"]; } set { this["TagAlbum"] = value; } }
            public string TagTrackNum { get { return (string)this["TagTrackNum"]; } set { this["TagTrackNum"] = value; } }
            public string TagMedia { get { return (string)this["TagMedia"]; } set { this["TagMedia"] = value; } }
            public string TagUserUrl { get { return (string)this["TagUserUrl"]; } set { this["TagUserUrl"] = value; } }
            public int TagPicCount { get { return (int)this["TagPicCount"]; } set { this["TagPicCount"] = value; } }
            public string TagComment { get { return (string)this["TagComment"]; } set { this["TagComment"] = value; } }
            public string TagUserText { get { return (string)this["TagUserText"]; } set { this["TagUserText"] = value; } }

            /// <summary>
            /// This is the only typed null test; other columns need IsNull with their name before
            /// their getter is read.
            /// </summary>
            public bool IsTagCommentNull()
            {
                return IsNull("TagComment");
            }
        }
    }
}
