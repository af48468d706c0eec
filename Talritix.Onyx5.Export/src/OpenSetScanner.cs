/*
 * Builds an OpenDS table of tag fields with one row per matched file, and moves edits between rows
 * and parse results. A scan start replaces the data set and resets the row counter. Each matched
 * file that has a processor is parsed and its processor closed, then its row is found or added,
 * filled by ParseDataToRow and accepted. ParseDataToRow stores a load hash, which IsRowDirty
 * compares with a fresh hash; RowToParseData writes the edited columns back into the tag frames.
 */
using System;
using System.IO;
using System.Globalization;
using Talritix.NTag;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// The OpenSetScanner class inherits from the FileScanner class
	/// and is used to process either the list of files upon opening a folder
	/// or files dragged & dropped on the main view of the application.
	/// </summary>
	public sealed class OpenSetScanner : FileScanner
	{
		/// <summary>
		/// Replaced at every scan start, so OpenSet returns only the latest scan's rows; it is null
		/// before the first scan.
		/// </summary>
		private OpenDS ds =	null;
				
		private ProcessorManager manager;
		/// <summary>
		/// Last OpenID handed out; it is reset to zero at scan start, so the first new row gets 1.
		/// </summary>
		private int id;

		public OpenSetScanner(ProcessorManager manager) : base()
		{
			this.manager = manager;
		}

		public OpenDS OpenSet { get { return ds; } }

		protected override void OnStarted(ScanEventArgs e)
		{
			id = 0;
			ds = new OpenDS();
		}

		protected override void OnFileMatch(ScanEventArgs e)
		{
			ITagProcessor processor = manager.GetProcessorForFile(e.File.FullName);

			if (processor == null) {
				return;
			}

			ParseResults results = processor.OpenParse(e.File.FullName);
			processor.Close();
	
			// The lookup ignores case, so a path matched twice in one scan refreshes its first row
			// and keeps that OpenID.
			OpenDS.tblOpenRow row =	FindFileRow(ds, e.File.FullName);

			if (row == null) {
				row = ds.tblOpen.NewtblOpenRow();
				row.OpenID = ++id;
				ds.tblOpen.AddtblOpenRow(row);				
			}

			ParseDataToRow(results, row);

			// Leaves the row Unchanged, so the data set's change tracking starts from the parsed
			// values.
			row.AcceptChanges();
		}

		// Move all user settable fields from the row to the parse results object
		public static void RowToParseData(OpenDS.tblOpenRow row,
									ParseResults results)
		{			
			// Null and empty columns both remove the frame, so clearing a cell deletes that field
			// from the tag.
			SmartPutTextFrame(results, FrameID.LeadArtist, row.IsTagLeadArtistNull() ? null : row.TagLeadArtist);
            SmartPutTextFrame(results, FrameID.Title, row.IsTagTitleNull() ? null : row.TagTitle);
            SmartPutTextFrame(results, FrameID.Album, row.IsTagAlbumNull() ? null : row.TagAlbum);
			SmartPutTextFrame(results, FrameID.Comment, row.IsTagCommentNull() ? null : row.TagComment);
			SmartPutTextFrame(results, FrameID.Composer, row.IsTagComposerNull() ? null : row.TagComposer);
			SmartPutTextFrame(results, FrameID.OriginalArtist, row.IsTagOrigArtistNull() ? null : row.TagOrigArtist);
			SmartPutTextFrame(results, FrameID.Copyright, row.IsTagCopyrightNull() ? null : row.TagCopyright);
			SmartPutTextFrame(results, FrameID.EncodedBy, row.IsTagEncodedByNull() ? null : row.TagEncodedBy);
			SmartPutTextFrame(results, FrameID.UrlUser, row.IsTagUserUrlNull() ? null : row.TagUserUrl);
			SmartPutTextFrame(results, FrameID.FileOwner, row.IsTagOwnerNull() ? null : row.TagOwner);
			SmartPutTextFrame(results, FrameID.Band, row.IsTagBandNull() ? null : row.TagBand);
			SmartPutTextFrame(results, FrameID.Conductor, row.IsTagConductorNull() ? null : row.TagConductor);

			MediaFrame media = (MediaFrame) results.Tag.Frames.GetFirstFrameByID(FrameID.MediaSource);
			// Media, track and year follow the same rule: empty removes the frame; otherwise an
			// existing frame is updated in place or a new one is added.
			string mediaString = row.IsTagMediaNull() ? null : row.TagMedia;

			if (String.IsNullOrEmpty(mediaString)) {
				if (media != null) {
					results.Tag.Frames.Remove(media);
				}
			}
			else {
				if (media == null) {
					media = (MediaFrame) Frames.CreateFrameForID(FrameID.MediaSource);
					media.FromDisplayString(mediaString);
					results.Tag.Frames.Add(media);
				}
                else {
					media.FromDisplayString(mediaString);
				}
			}

			TrackNumFrame track = (TrackNumFrame) results.Tag.Frames.GetFirstFrameByID(FrameID.TrackNum);
			string trackString = row.IsTagTrackNull() ? null : row.TagTrack;

			if (String.IsNullOrEmpty(trackString)) {
				if (track != null) {
					results.Tag.Frames.Remove(track);
				}
			}
			else {
				if (track == null) {
					track = (TrackNumFrame) Frames.CreateFrameForID(FrameID.TrackNum);
					TrackNumFrame.SetTrackNumbers(trackString, track, false);
					results.Tag.Frames.Add(track);
				}
                else {
					TrackNumFrame.SetTrackNumbers(trackString, track, false);
				}
			}

			TimeFrame year = (TimeFrame) results.Tag.Frames.GetFirstFrameByID(FrameID.Year);
			string yearString = row.IsTagYearNull() ? null : row.TagYear;

			if (String.IsNullOrEmpty(yearString)) {
				if (year != null) {
					results.Tag.Frames.Remove(year);
				}
			}
			else {
				// With invariant parsing, "1984" gives 1984 and "84" gives year 84. Text such as
				// "84a" throws FormatException, and a year outside 1 to 9999 makes the DateTime
				// constructor throw after the frames above have already been changed.
				int yearInt = System.Int32.Parse(yearString, System.Globalization.NumberFormatInfo.InvariantInfo);
				if (year == null) {
					year = (TimeFrame) Frames.CreateFrameForID(FrameID.Year);
					year.Timestamp = new DateTime(yearInt, 1, 1);
					results.Tag.Frames.Add(year);
				}
                else {
					// Only the year is replaced; month and day of the existing timestamp are kept,
					// save that 29 February becomes the 28th in a common year.
					year.Timestamp = new DateTime(yearInt, year.Timestamp.Month, Math.Min(year.Timestamp.Day, DateTime.DaysInMonth(yearInt, year.Timestamp.Month)));
				}
			}

			GenresFrame genres = (GenresFrame) results.Tag.Frames.GetFirstFrameByID(FrameID.Genre);
			// -3 stands for no genre. A null column reads as -3, and ParseDataToRow writes -3 when
			// there is no genre frame, so the value round-trips.
			int genreIndex = row.IsTagGenreNull() ? -3 : row.TagGenre;

			if (genreIndex == -3) {
				if (genres != null) {
					results.Tag.Frames.Remove(genres);
				}
			}
			else {
				if (genres == null) {
					genres = (GenresFrame) Frames.CreateFrameForID(FrameID.Genre);
					genres.AddGenre(genreIndex);
					results.Tag.Frames.Add(genres);
				}
				else {
					// The row holds only one genre, so any other genres in the frame are dropped
					// on write-back.
					genres.ClearGenres();
					genres.AddGenre(genreIndex);
				}
			}
		}

		public static void ParseDataToRow(ParseResults results,
									OpenDS.tblOpenRow row)
		{
			// File facts come from the parse map, not from the scan's FileInfo.
			row.ProcessorName = results.ProcessorName;
			row.FileName = results.Map.FileName;
			row.FileLength = results.Map.FileSize;
			row.ReadOnly = results.Map.ReadOnly;
			row.CreateTime = results.Map.FileCreatedTimeUTC;
			row.ModifyTime = results.Map.FileModifiedTimeUTC;
			
			row.TagLeadArtist = SafeGetTextFrame(results, FrameID.LeadArtist);
            row.TagTitle = SafeGetTextFrame(results, FrameID.Title);
            row.TagAlbum = SafeGetTextFrame(results, FrameID.Album);
			row.TagComment = SafeGetTextFrame(results, FrameID.Comment);
			row.TagComposer = SafeGetTextFrame(results, FrameID.Composer);
			row.TagOrigArtist = SafeGetTextFrame(results, FrameID.OriginalArtist);
			row.TagCopyright = SafeGetTextFrame(results, FrameID.Copyright);
			row.TagEncodedBy = SafeGetTextFrame(results, FrameID.EncodedBy);
			row.TagUserUrl = SafeGetTextFrame(results, FrameID.UrlUser);
			row.TagOwner = SafeGetTextFrame(results, FrameID.FileOwner);
			row.TagBand = SafeGetTextFrame(results, FrameID.Band);
			row.TagConductor = SafeGetTextFrame(results, FrameID.Conductor);

			// Pictures and unsynced lyrics are only counted.
			row.TagPicCount = results.Tag.Frames.GetFrameIDCount(FrameID.Picture);
			row.TagLyricCount = results.Tag.Frames.GetFrameIDCount(FrameID.LyricsUnsync);

			//
			// media frame
			//
			MediaFrame media = (MediaFrame) results.Tag.Frames.GetFirstFrameByID(FrameID.MediaSource);
			if (media != null) {
				row.TagMedia = media.ToDisplayString();
			}
			else {
				row.SetTagMediaNull();
			}

			//
			// track frame
			//
			TrackNumFrame track = (TrackNumFrame) results.Tag.Frames.GetFirstFrameByID(FrameID.TrackNum);
			if (track != null) {
				row.TagTrack = TrackNumFrame.TrackNumToCanonicalString(track.TrackNumber, track.TrackCount);
			}
			else {
				row.SetTagTrackNull();
			}

			//
			// date recorded frame
			//
			TimeFrame recorded = (TimeFrame) results.Tag.Frames.GetFirstFrameByID(FrameID.Year);
			// DateTime.MinValue counts as no year. Only the year is kept, so a frame dated 15
			// March 1984 shows "1984".
			if (recorded != null && recorded.Timestamp != DateTime.MinValue) {
				row.TagYear = recorded.Timestamp.Year.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
			}
			else {
				row.SetTagYearNull();
			}

			//
			// main genre
			//
			GenresFrame genres = (GenresFrame) results.Tag.Frames.GetFirstFrameByID(FrameID.Genre);
			if (genres != null) {
				row.TagGenre = genres.GetLowestStandardGenre();
			}
			else {
				row.TagGenre = -3;
			}

			// The load hash is taken after every tag column is set, so IsRowDirty stays false
			// until a column that enters the hash is edited.
			row.Dirty = false;
			row.LoadHash = CalcRowHash(row);
			row.CurrHash = row.LoadHash;

			// Ghetto versions display
			if (results.ProcessorName == "ID3") {
				// Both version columns start at 0. A version in [1,2) goes to V1 and one in [2,3)
				// goes to V2, and the last match wins. Versions 1.1 and 2.3 give 1.1 and 2.3,
				// while a 3.0 is ignored.
				row.TagID3V1Version = 0.0M;
				row.TagID3V2Version = 0.0M;
				foreach (decimal d in results.Tag.Versions) {
					if (d >= 1.0M && d < 2.0M) {
						row.TagID3V1Version = d;
					}
					if (d >= 2.0M && d < 3.0M) {
						row.TagID3V2Version = d;						
					}
				}
			}
		}

		public static bool IsRowDirty(OpenDS.tblOpenRow row)
		{
			// As a side effect, stores the fresh hash on the row before comparing it with the one
			// taken at load.
			row.CurrHash = CalcRowHash(row);
			return row.CurrHash != row.LoadHash;
		}

		public static OpenDS.tblOpenRow FindFileRow(OpenDS ds, string filename)
		{
			// Linear search using a case-insensitive invariant comparison; returns null when no
			// row matches.
			for (int n = 0; n < ds.tblOpen.Rows.Count; n++) {
				if (String.Compare(ds.tblOpen[n].FileName, filename, true, CultureInfo.InvariantCulture) == 0) {
					return ds.tblOpen[n];
				}
			}

			return null;
		}
		
		/// <summary>
		/// Returns true only when the tag changed, that is, a frame was removed, added or given new
		/// text. Empty text with no frame, or identical text, returns false.
		/// </summary>
		public static bool SmartPutTextFrame(ParseResults results, FrameID id, string text)
		{
			TextFrame frame = (TextFrame) results.Tag.Frames.GetFirstFrameByID(id);

			if (String.IsNullOrEmpty(text)) {
				if (frame != null) {
					results.Tag.Frames.Remove(frame);
					return true;
				}
			}
            else {
                if (frame == null) {
					frame = (TextFrame) Frames.CreateFrameForID(id);
					frame.Text = text;
					results.Tag.Frames.Add(frame);
					return true;
				}
                else {
					if (frame.Text != text) {
						frame.Text = text;
						return true;
					}
				}
			}

			return false;
		}

		public static string SafeGetTextFrame(ParseResults results, FrameID id)
		{			
			TextFrame frame = results.Tag.Frames.GetFirstTextFrame(id);
		
			if (frame == null) {
				return null;
			}

			return frame.Text;
		}

		// Row hashing algorithm #1 
		public static int CalcRowHash(OpenDS.tblOpenRow row)
		{
			// Hashes the row with NTagUtils.HashDataRow and these names, which cover ids, state,
			// processor, versions, file facts, the dirty flag and both hashes, but no tag text
			// column.
			return NTagUtils.HashDataRow(row, 
				"OpenID",
				"StateImage",
				"ProcessorName",
				"TagID3V2Version",
				"TagID3V1Version",
				"FileName",
				"FileLength",
				"ReadOnly",
				"CreateTime",
				"ModifyTime",
				"Dirty",
				"CurrHash",
				"LoadHash");
		}
	}
}
