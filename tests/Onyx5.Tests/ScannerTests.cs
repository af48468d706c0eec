/*
 * Checks the folder scan rules an open relies on, through a Collector subclass of FileScanner that
 * records matched names and raised events and can fail or cancel on demand. Tree builds a small
 * folder whose contents are not MP3 data, so matching rests on names alone. The last test loads a
 * real tag into an OpenDS row, edits it, writes it back to the parse results and reads it again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ID3.Tests;
using Talritix.NTag;
using Talritix.Onyx5.Export;
using Xunit;

namespace Onyx5.Tests
{
	/// <summary>The scan rules an open rests on, and the row a parse result becomes.</summary>
	public class ScannerTests
	{
		/// <summary>
		/// OnFileMatch throws for the file named FailOn; the ScanEvent handler cancels at the
		/// ScanFile event whose FileSequence equals CancelAtFile. Sequences start at 1, since
		/// cancelling at 2 leaves one match, so the default 0 never cancels.
		/// </summary>
		sealed class Collector : FileScanner
		{
			public List<string> Matched = new List<string>();
			public List<ScanEventType> Events = new List<ScanEventType>();
			public string FailOn;
			public int CancelAtFile;

			public Collector()
			{
				ScanEvent += (s, e) => {
					Events.Add(e.Type);
					if (e.Type == ScanEventType.ScanFile && e.FileSequence == CancelAtFile) e.Cancel = true;
				};
			}

			protected override void OnFileMatch(ScanEventArgs e)
			{
				if (e.File.Name == FailOn) throw new IOException("unreadable");
				Matched.Add(e.File.Name);
			}
		}

		static string Tree()
		{
			string dir = Kit.NewFolder("scan");
			// Four files, one in a subfolder, with one text file to test filtering.
			foreach (string f in new[] { "a.mp3", "B.MP3", "c.txt", Path.Combine("sub", "d.mp3") }) {
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f)));
				File.WriteAllText(Path.Combine(dir, f), "x");
			}
			return dir;
		}

		[Theory]
		[InlineData(true, 0, OpenPatternMatching.None, null, "B.MP3 a.mp3 c.txt d.mp3")]
		[InlineData(false, 0, OpenPatternMatching.None, null, "B.MP3 a.mp3 c.txt")]
		[InlineData(true, 2, OpenPatternMatching.None, null, "B.MP3 a.mp3")]
		[InlineData(true, 0, OpenPatternMatching.Simple, "*.mp3", "B.MP3 a.mp3 d.mp3")]
		[InlineData(true, 0, OpenPatternMatching.Simple, "?.txt|d*", "c.txt d.mp3")]
		[InlineData(true, 0, OpenPatternMatching.Regex, @"^[a-c]\.", "a.mp3 c.txt")]
		[InlineData(true, 0, OpenPatternMatching.None, "*.txt", "B.MP3 a.mp3 c.txt d.mp3")]
		public void Scan_KeepsToRecursionLimitAndPatterns(bool recursive, int max, OpenPatternMatching matching, string patterns, string expected)
		{
			Collector c = new Collector();
			Assert.True(c.StartScan(Tree(), null, recursive, max, null, patterns == null ? null : patterns.Split('|'), matching));
			Assert.Equal(expected, string.Join(" ", c.Matched));
		}

		[Fact]
		public void Scan_RaisesEventsInOrder_CountingFirst()
		{
			Collector c = new Collector();
			c.StartScan(Tree(), null, false, 0, null, new[] { "*.mp3" }, OpenPatternMatching.Simple);
			// Traversal, and the rejection of c.txt by the pattern, all come before ScanBegin, so
			// the file count is known before any file is scanned.
			Assert.Equal(new[] {
				ScanEventType.Start, ScanEventType.Traverse, ScanEventType.Traverse, ScanEventType.ScanRejection,
				ScanEventType.ScanBegin, ScanEventType.ScanFile, ScanEventType.ScanFile, ScanEventType.ScanComplete }, c.Events.ToArray());
		}

		[Fact]
		public void Scan_CancelStopsAndReturnsFalse()
		{
			// Cancelling at the second file leaves only the first match, StartScan returns false
			// and Cancelled is the last event.
			Collector c = new Collector { CancelAtFile = 2 };
			Assert.False(c.StartScan(Tree(), null, true, 0, null, null, OpenPatternMatching.None));
			Assert.Equal(new[] { "B.MP3" }, c.Matched);
			Assert.Equal(ScanEventType.Cancelled, c.Events.Last());
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void Scan_AFailingFileIsPassedOverOnlyWhenErrorsAreIgnored(bool ignore)
		{
			// With errors ignored the failing file raises a rejection and the scan goes on;
			// otherwise its IOException escapes StartScan.
			Collector c = new Collector { FailOn = "a.mp3", IgnoreErrors = ignore };
			string dir = Tree();
			if (ignore) {
				Assert.True(c.StartScan(dir, null, true, 0, null, null, OpenPatternMatching.None));
				Assert.Equal("B.MP3 c.txt d.mp3", string.Join(" ", c.Matched));
				Assert.Contains(ScanEventType.ScanRejection, c.Events);
			}
			else {
				Assert.Throws<IOException>(() => c.StartScan(dir, null, true, 0, null, null, OpenPatternMatching.None));
			}
		}

		[Fact]
		public void OpenSetRow_RoundTripsThroughTheParseResults()
		{
			string file = Mp3.Save(Path.Combine(Kit.NewFolder("row"), "t.mp3"),
				Mp3.Texts("TIT2", "Title", "TPE1", "Artist", "TALB", "Album", "TRCK", "3/10", "TYER", "1999", "TCON", "(17)"));
			ITagProcessor id3 = Kit.Manager().GetProcessorForFile(file);
			ParseResults results = id3.OpenParse(file);
			id3.Close();

			OpenDS ds = new OpenDS();
			OpenDS.tblOpenRow row = ds.tblOpen.NewtblOpenRow();
			row.OpenID = 1;
			ds.tblOpen.AddtblOpenRow(row);
			// The genre text "(17)" becomes the number 17, and a frame missing from the tag leaves
			// its column null.
			OpenSetScanner.ParseDataToRow(results, row);
			Assert.Equal(new object[] { "Title", "Artist", "Album", "3/10", "1999", 17 },
				new object[] { row.TagTitle, row.TagLeadArtist, row.TagAlbum, row.TagTrack, row.TagYear, row.TagGenre });
			Assert.True(row.IsTagComposerNull());
			// A freshly loaded row is not dirty; the edits below make it so.
			Assert.False(OpenSetScanner.IsRowDirty(row));

			row.TagTitle = "New";
			row.SetTagAlbumNull();
			row.TagTrack = "4/12";
			row.TagYear = "2001";
			row.TagGenre = 8;
			row.TagComposer = "Bach";
			Assert.True(OpenSetScanner.IsRowDirty(row));
			// The edits, including a cleared album and a new composer, go back into the same parse
			// results.
			OpenSetScanner.RowToParseData(row, results);

			OpenDS.tblOpenRow back = ds.tblOpen.NewtblOpenRow();
			back.OpenID = 2;
			ds.tblOpen.AddtblOpenRow(back);
			OpenSetScanner.ParseDataToRow(results, back);
			Assert.Equal(new object[] { "New", true, "4/12", "2001", 8, "Bach" },
				new object[] { back.TagTitle, back.IsTagAlbumNull(), back.TagTrack, back.TagYear, back.TagGenre, back.TagComposer });
			// The hash of the edited row equals the load hash of the row read back from those
			// results.
			Assert.Equal(row.CurrHash, back.LoadHash);
		}
	}
}
