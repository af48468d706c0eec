/*
 * Exercises the ID3 tag processor as loaded by a ProcessorManager from the test folder: parsing
 * v1, v2.2, v2.3 and v2.4 tags, updating in place or through a copy, options set by name, and the
 * console client. Each test builds an MP3 byte by byte with the Mp3 helpers and writes it into its
 * own temp directory. It then either parses the file with OpenParse and Close, or opens it for
 * update, edits the frames, calls Update and parses the file again. The processor's options are
 * shared, so the constructor resets them, and Dispose closes the processor, shuts the manager down
 * and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Talritix.NTag;
using Talritix.NTag.Processor.ID3;
using Xunit;
using static ID3.Tests.Mp3;

namespace ID3.Tests
{
	public class ID3Tests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new class instance for each test, so each test gets its own folder.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "id3t_" + Guid.NewGuid().ToString("N"));
		readonly ProcessorManager manager;
		readonly ITagProcessor p;

		public ID3Tests()
		{
			Directory.CreateDirectory(dir);
			manager = new ProcessorManager(new ProcessorOptions { PluginFolder = AppDomain.CurrentDomain.BaseDirectory });
			manager.Startup();
			p = manager.GetProcessor("ID3");
			// the options are shared by all processor instances: back to the defaults
			p.Options.SetOption("SaveV1", true);
			p.Options.SetOption("SaveTagGeneratorFrame", true);
			p.Options.SetOption("ThrowOnMalformedFrame", false);
			p.Options.SetOption("RecogniseTagExtension", false);
			p.Options.SetOption("LogParsing", false);
			p.Options.SetOption("LogUpdate", false);
		}

		public void Dispose()
		{
			p.Close();
			manager.Shutdown();
			Directory.Delete(dir, true);
		}

		string Write(string name, byte[] data)
		{
			string path = Path.Combine(dir, name);
			File.WriteAllBytes(path, data);
			return path;
		}

		/// <summary>
		/// The file is closed right after parsing, and the results are read later.
		/// </summary>
		ParseResults Parse(string path)
		{
			ParseResults r = p.OpenParse(path);
			p.Close();
			return r;
		}

		static IMetaFrame[] Frames(ParseResults r, FrameID id) => r.Tag.Frames.GetFramesByID(id);
		/// <summary>
		/// First yields null when the frame is missing or of another type, and TextOf passes that
		/// null through, which the album check after removal relies on.
		/// </summary>
		static T First<T>(ParseResults r, FrameID id) where T : class => Frames(r, id).FirstOrDefault() as T;
		static string TextOf(ParseResults r, FrameID id) => First<TextFrame>(r, id)?.Text;

		/// <summary>
		/// Sliding-window byte search; part must not be longer than b, or Enumerable.Range gets a
		/// negative count and throws.
		/// </summary>
		static bool Contains(byte[] b, byte[] part) =>
			Enumerable.Range(0, b.Length - part.Length + 1).Any(i => b.Skip(i).Take(part.Length).SequenceEqual(part));

		/// <summary>
		/// A v2.2 tag with three-letter frame IDs, holding an accented title, year, track, numeric
		/// genre, a comment and a PIC frame with image format "PNG" and three image bytes, then the
		/// audio.
		/// </summary>
		static byte[] V22File() => Cat(
			V2(2, 64,
				F22("TT2", Text("Caf\u00e9")), F22("TP1", Text("Artist22")), F22("TAL", Text("Album22")),
				F22("TYE", Text("1987")), F22("TRK", Text("5")), F22("TCO", Text("(8)")),
				F22("COM", Cat(B(0), L1("eng"), B(0), L1("Comment22"))),
				F22("PIC", Cat(B(0), L1("PNG"), B(4), L1("back"), B(0), B(9, 8, 7)))),
			Audio());

		/// <summary>
		/// Audio followed by a lone V1 tag with track 7 and genre 13.
		/// </summary>
		static byte[] V1OnlyFile() => Cat(Audio(), V1("V1only Title", "V1 Artist", "V1 Album", "1999", "V1 comment", 7, 13));

		// Job: the console client prints each MP3's frames and skips other files
		[Fact]
		public void CmdClient_PrintsTheFramesOfEachMp3AndSkipsOtherFiles()
		{
			Write("a.mp3", Full());
			Write("b.mp3", V22File());
			Write("c.mp3", V1OnlyFile());
			Write("notes.txt", L1("not a tag"));
			TextWriter oldOut = Console.Out;
			string oldDir = Environment.CurrentDirectory;
			var sw = new StringWriter();
			int rc;
			try
			{
				Console.SetOut(sw);
				// The client runs with the test binaries' folder as current directory, and both
				// console output and directory are restored in finally, even if it throws.
				Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
				rc = new Talritix.NTag.SimpleCmdClient.Program(new[] { dir }).Run();
			}
			finally
			{
				Console.SetOut(oldOut);
				Environment.CurrentDirectory = oldDir;
			}
			string o = sw.ToString();
			Assert.Equal(0, rc);
			// Strings from all three MP3s must appear, including the v2.2 and v1-only files, while
			// the .txt file is never named.
			foreach (string s in new[] { "a.mp3", "Hello", "World", "Alb\u00fcm", "2004", "TrackCount=12", "Nice song", "MyKey", "MyValue", "cover", "Blob=01 02 03 04",
				"b.mp3", "Caf\u00e9", "Artist22", "c.mp3", "V1only Title", "1999" })
				Assert.Contains(s, o);
			Assert.DoesNotContain("notes.txt", o);
		}

		// Job: open for update, change, add and remove frames; the tag fits, so the file is rewritten in place
		[Fact]
		public void Update_InPlace_ChangesAddsAndRemovesFrames()
		{
			// With Full(1024) the edits fit, so Update returns false and the file length stays the
			// same.
			string f = Write("a.mp3", Full(1024));
			long len = new FileInfo(f).Length;
			ParseResults r = p.OpenParse(f, true);
			First<TextFrame>(r, FrameID.Title).Text = "Changed";
			r.Tag.Frames.Remove(Frames(r, FrameID.Album)[0]);
			r.Tag.Frames.Add(new TextFrame(FrameID.Composer) { Text = "Bach" });
			Assert.False(p.Update(r));
			p.Close();

			byte[] b = File.ReadAllBytes(f);
			Assert.Equal(len, b.Length);
			// No UTF-8 byte-order mark may appear anywhere in the file.
			Assert.False(Contains(b, B(0xEF, 0xBB, 0xBF)));
			// The last 128 bytes start with "TAG" and the changed title, so the V1 block is
			// rewritten from the edited frames.
			Assert.Equal("TAGChanged", Latin1.GetString(b, b.Length - 128, 10));
			ParseResults r2 = Parse(f);
			Assert.Equal("Changed", TextOf(r2, FrameID.Title));
			Assert.Equal("Bach", TextOf(r2, FrameID.Composer));
			Assert.Null(TextOf(r2, FrameID.Album));
			Assert.Equal("World", TextOf(r2, FrameID.LeadArtist));
			Assert.Equal(12, First<TrackNumFrame>(r2, FrameID.TrackNum).TrackCount);
			// The generator frame is written on update and carries the library version.
			Assert.Contains("LibraryVersion=1.0.0.0", Frames(r2, FrameID.UserText).Cast<TextFrame>().Single(t => t.Description == "TagGenerator").Text);
			Assert.Equal("MyValue", Frames(r2, FrameID.UserText).Cast<TextFrame>().Single(t => t.Description == "MyKey").Text);
		}

		// Job: a tag that grows past its room is written through a copy
		[Fact]
		public void Update_TagGrowingPastItsRoom_IsWrittenThroughACopy()
		{
			string f = Write("a.mp3", Full(0));
			ParseResults r = p.OpenParse(f, true);
			// 3000 characters of lyrics do not fit in the tag's room, so Update returns true.
			r.Tag.Frames.Add(new TextFrame(FrameID.LyricsUnsync) { Language = "eng", Text = new string('x', 3000) });
			Assert.True(p.Update(r));
			p.Close();

			byte[] b = File.ReadAllBytes(f);
			byte[] audio = Audio();
			// The audio sits just before the 128-byte V1 block; its offset must be a multiple of
			// 2048, its bytes unchanged, and no ".~tmp" file may remain.
			int audioAt = b.Length - 128 - audio.Length;
			Assert.Equal(0, audioAt % 2048);
			Assert.Equal(audio, b.Skip(audioAt).Take(audio.Length).ToArray());
			Assert.False(File.Exists(f + ".~tmp"));
			ParseResults r2 = Parse(f);
			Assert.Equal(3000, TextOf(r2, FrameID.LyricsUnsync).Length);
			Assert.Equal("Hello", TextOf(r2, FrameID.Title));
			// The new V2 tag's total size equals that audio offset.
			Assert.Equal(audioAt, ((ID3Tag)r2.Tag).V2TotalSize);
		}

		// Job: V1 written or erased as the options (set by name) say
		[Fact]
		public void Update_SaveV1Off_ErasesTheV1Tag()
		{
			string f = Write("a.mp3", Full(1024));
			p.Options.SetOption("SaveV1", false);
			ParseResults r = p.OpenParse(f, true);
			Assert.False(p.Update(r));
			p.Close();

			byte[] b = File.ReadAllBytes(f);
			// With SaveV1 off the last 128 bytes must all be 0xAA, not a TAG block, and parsing
			// again finds no V1.
			Assert.All(b.Skip(b.Length - 128), x => Assert.Equal(0xAA, x));
			ParseResults r2 = Parse(f);
			Assert.False(((ID3Tag)r2.Tag).V1Found);
			Assert.Equal("Hello", TextOf(r2, FrameID.Title));
		}

		[Fact]
		public void Update_V1OnlyFile_GetsAV2TagAndKeepsAudioAndV1()
		{
			string f = Write("c.mp3", V1OnlyFile());
			ParseResults r = p.OpenParse(f, true);
			// A file without a V2 tag needs a copy to get one, so UpdateCopyRequired and the first
			// Update both return true.
			Assert.True(p.UpdateCopyRequired(r));
			Assert.True(p.Update(r));
			// a second update on the still open file works on the file the first one wrote
			Assert.False(p.Update(r));
			p.Close();

			byte[] b = File.ReadAllBytes(f);
			Assert.Equal("ID3", Latin1.GetString(b, 0, 3));
			// The new V2 tag takes 2048 bytes, so the file is 2048 + audio length + 128 bytes,
			// with the V1 block kept at the end.
			Assert.Equal(2048 + Audio().Length + 128, b.Length);
			Assert.Equal(Audio(), b.Skip(2048).Take(Audio().Length).ToArray());
			ParseResults r2 = Parse(f);
			Assert.True(((ID3Tag)r2.Tag).V2Found);
			Assert.True(((ID3Tag)r2.Tag).V1Found);
			Assert.Equal("V1only Title", TextOf(r2, FrameID.Title));
		}

		// the first update writes the V1 tag over the uniform audio end; the second finds it there
		[Fact]
		public void Update_Twice_AfterAV1TagTookTheAudioEnd_KeepsTheFileSize()
		{
			string f = Write("s.mp3", Cat(V2(3, 1024, F("TIT2", Text("Steal"))), Audio(), new byte[128]));
			long len = new FileInfo(f).Length;
			ParseResults r = p.OpenParse(f, true);
			// Both updates must run in place, leaving the byte count unchanged and the V1 title at
			// len - 128.
			Assert.False(p.Update(r));
			Assert.False(p.Update(r));
			p.Close();

			Assert.Equal(len, new FileInfo(f).Length);
			Assert.Equal("TAGSteal", Latin1.GetString(File.ReadAllBytes(f), (int)len - 128, 8));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void Options_SetByName_TakeEffect(bool on)
		{
			// The options are set by their string names on the shared processor options.
			foreach (string name in new[] { "RecogniseTagExtension", "LogParsing", "LogUpdate" })
				p.Options.SetOption(name, on);
			string f = Write("x.tag", Full(1024));
			var log = new List<string>();
			LogSinkEventHandler h = (s, e) => log.Add(e.Message);
			// TagLogger.TagLog is static, so the handler is removed in finally to stop it from
			// collecting messages of later tests.
			TagLogger.TagLog += h;
			try
			{
				// With RecogniseTagExtension on, the manager finds a processor for the ".tag"
				// file; with it off it finds none, yet p is still used directly below.
				Assert.Equal(on, manager.GetProcessorForFile(f) != null);
				p.Update(p.OpenParse(f, true));
				p.Close();
			}
			finally { TagLogger.TagLog -= h; }
			// Both logging options must switch their messages on and off: ParseFrame while
			// parsing, InnerUpdateStream while updating.
			Assert.Equal(on, log.Any(m => m.StartsWith("ParseFrame")));
			Assert.Equal(on, log.Any(m => m.StartsWith("InnerUpdateStream")));
		}

		// Rules the jobs rest on

		[Fact]
		public void Parse_V23WithV11_ReadsEveryFrameAndTheTagDetails()
		{
			string f = Write("a.mp3", Full());
			ParseResults r = Parse(f);
			var t = (ID3Tag)r.Tag;
			Assert.Equal("ID3", r.ProcessorName);
			Assert.NotNull(r.Picture);
			// Both tag versions are reported, 1.1 before 2.3.
			Assert.Equal(new[] { 1.1m, 2.3m }, t.Versions);
			Assert.Equal(t.V2TotalSize, t.V2DataSize);
			Assert.Equal("Alb\u00fcm", TextOf(r, FrameID.Album));
			Assert.Equal(2004, First<TimeFrame>(r, FrameID.Year).Timestamp.Year);
			Assert.Equal(new[] { 17 }, First<GenresFrame>(r, FrameID.Genre).Genres);
			Assert.Equal("eng", First<TextFrame>(r, FrameID.Comment).Language);
			// XYZW has no mapping, so it is kept as one Unknown BlobFrame with its raw ID and
			// bytes.
			IMetaFrame unknown = Frames(r, FrameID.Unknown).Single();
			Assert.Equal("XYZW", unknown.ExternalID);
			Assert.Equal(B(1, 2, 3, 4), ((BlobFrame)unknown).Blob);
			// V2 wins over V1
			Assert.Single(Frames(r, FrameID.Title));
		}

		[Fact]
		public void Parse_V22_MapsToTheSameFramesAndSavesAsV23()
		{
			string f = Write("b.mp3", V22File());
			ParseResults r = p.OpenParse(f, true);
			Assert.Contains(2.2m, r.Tag.Versions);
			Assert.Equal("Caf\u00e9", TextOf(r, FrameID.Title));
			Assert.Equal("Album22", TextOf(r, FrameID.Album));
			Assert.Equal(1987, First<TimeFrame>(r, FrameID.Year).Timestamp.Year);
			Assert.Equal(5, First<TrackNumFrame>(r, FrameID.TrackNum).TrackNumber);
			Assert.Equal("Comment22", TextOf(r, FrameID.Comment));
			var pic = First<PictureFrame>(r, FrameID.Picture);
			Assert.Equal("PNG", pic.ImageFormat);
			Assert.Equal(PictureType.CoverBack, pic.Type);
			p.Update(r);
			p.Close();

			byte[] b = File.ReadAllBytes(f);
			// Byte 3 of an ID3v2 header is the major version, so 3 means the v2.2 tag was saved as
			// v2.3, with APIC present and no "TT2" left.
			Assert.Equal(3, b[3]);
			Assert.True(Contains(b, L1("APIC")));
			Assert.False(Contains(b, L1("TT2")));
			ParseResults r2 = Parse(f);
			Assert.Equal("Caf\u00e9", TextOf(r2, FrameID.Title));
			// The v2.2 image format "PNG" comes back as MIME type "image/png", with the image
			// bytes intact.
			Assert.Equal("image/png", First<PictureFrame>(r2, FrameID.Picture).MimeType);
			Assert.Equal(B(9, 8, 7), First<PictureFrame>(r2, FrameID.Picture).ImageBytes);
		}

		[Fact]
		public void Parse_V1Only_GivesTheV1Frames()
		{
			string f = Write("c.mp3", V1OnlyFile());
			ParseResults r = p.OpenParse(f);
			Assert.Equal(new[] { 1.1m }, r.Tag.Versions);
			Assert.Equal("V1 Artist", TextOf(r, FrameID.LeadArtist));
			Assert.Equal("V1 Album", TextOf(r, FrameID.Album));
			Assert.Equal("V1 comment", TextOf(r, FrameID.Comment));
			Assert.Equal(1999, First<TimeFrame>(r, FrameID.Year).Timestamp.Year);
			Assert.Equal(7, First<TrackNumFrame>(r, FrameID.TrackNum).TrackNumber);
			Assert.Equal(new[] { 13 }, First<GenresFrame>(r, FrameID.Genre).Genres);
			// As the asserts compare, GetTagBuffer(1, 1) returns the V1 block exactly as built and
			// GetAudioBuffer(0, 200, -1) the audio from byte 200 on; both are read before Close.
			byte[] v1 = p.GetTagBuffer(1, 1);
			byte[] audioEnd = p.GetAudioBuffer(0, 200, -1);
			p.Close();
			Assert.Equal(Audio().Skip(200).ToArray(), audioEnd);
			Assert.Equal(V1("V1only Title", "V1 Artist", "V1 Album", "1999", "V1 comment", 7, 13), v1);
		}

		// v2.4 frame sizes are synch-safe; v2.4 taggers separate genres with nulls
		[Fact]
		public void Parse_V24_LongFrameAndNullSeparatedGenres()
		{
			// The title's size is written synch-safe by hand; over 127 bytes that differs from a
			// plain big-endian size, so the 200-character title only reads back whole if v2.4
			// sizes are read as synch-safe.
			byte[] title = Text(new string('x', 200));
			string f = Write("l.mp3", Cat(V2(4, 16, Cat(L1("TIT2"), SynchSafe(title.Length), B(0, 0), title),
				F("TPE1", Text("After")), F("TCON", Text("17\0Jazz"))), Audio()));
			ParseResults r = Parse(f);
			Assert.Equal(200, TextOf(r, FrameID.Title).Length);
			Assert.Equal("After", TextOf(r, FrameID.LeadArtist));
			// "17\0Jazz" yields the genres {8, 17}: the name is matched to 8 and the list comes
			// back in that order.
			Assert.Equal(new[] { 8, 17 }, First<GenresFrame>(r, FrameID.Genre).Genres);
		}

		[Fact]
		public void GetTagBuffer_V11_WithNoV1InTheFile()
		{
			string f = Write("d.mp3", Cat(V2(3, 16, F("TIT2", Text("OnlyV2"))), Audio()));
			p.OpenParse(f);
			// With no V1 in the file the buffer is built from the V2 frames: 128 bytes starting
			// with "TAG" and the V2 title.
			byte[] v1 = p.GetTagBuffer(1, 1);
			Assert.Equal("TAGOnlyV2", Latin1.GetString(v1, 0, 9));
			Assert.Equal(128, v1.Length);
		}

		// a POPM too short, or a v2.4 frame whose data is not extracted (frame unsync), after a good frame
		[Theory]
		[InlineData(false, false)]
		[InlineData(false, true)]
		[InlineData(true, true)]
		public void Parse_MalformedFrame_WarnsOrThrowsNTagException(bool unsync24, bool throwOn)
		{
			// The v2.4 case puts flag 0x02 on a TRCK frame after a good TCON; the v2.3 case builds
			// a POPM with only two data bytes after a good TIT2.
			byte[] file = unsync24
				? Cat(V2(4, 16, F("TCON", Text("(17)")), F("TRCK", Text("4"), 0x02)), Audio())
				: Cat(V2(3, 16, F("TIT2", Text("Hi")), F("POPM", B(0x61, 0))), Audio());
			string f = Write("m.mp3", file);
			p.Options.SetOption("ThrowOnMalformedFrame", throwOn);
			if (throwOn)
			{
				// With the option on, OpenParse itself throws NTagException.
				Assert.Throws<NTagException>(() => p.OpenParse(f));
				return;
			}
			ParseResults r = Parse(f);
			Assert.Equal("Hi", TextOf(r, FrameID.Title));
			// With it off, the good frame before still reads, and the bad POPM is kept as an
			// Unknown frame.
			Assert.Equal("POPM", Frames(r, FrameID.Unknown).Single().ExternalID);
		}

		[Fact]
		public void CompressedFrame_IsReadAndSavedCompressed()
		{
			// The TIT2 data is zipped and the frame carries the 0x80 flag.
			string f = Write("z.mp3", Cat(V2(3, 1024, F("TIT2", Zip(Text("Zipped title")), 0x80)), Audio()));
			ParseResults r = p.OpenParse(f, true);
			Assert.Equal("Zipped title", TextOf(r, FrameID.Title));
			Assert.True(First<TextFrame>(r, FrameID.Title).Compressed);
			p.Update(r);
			p.Close();

			// Saving keeps the frame compressed: the plain title must not appear in the first 1024
			// bytes, yet parsing still returns it.
			Assert.False(Contains(File.ReadAllBytes(f).Take(1024).ToArray(), L1("Zipped title")));
			Assert.Equal("Zipped title", TextOf(Parse(f), FrameID.Title));
		}

		[Fact]
		public void Picture_RoundTrip()
		{
			string f = Write("a.mp3", Full(1024));
			ParseResults r = p.OpenParse(f, true);
			var pic = First<PictureFrame>(r, FrameID.Picture);
			Assert.Equal(("image/png", PictureType.CoverFront, "cover"), (pic.MimeType, pic.Type, pic.Description));
			Assert.Equal(B(1, 2, 3, 4, 5), pic.ImageBytes);
			// The added picture has a non-Latin description, so the round trip also checks its
			// text encoding.
			r.Tag.Frames.Add(new PictureFrame { MimeType = "image/jpeg", Type = PictureType.Band, Description = "\u00dcber \u4e00", ImageBytes = B(0xFF, 0xD8, 0, 1) });
			p.Update(r);
			p.Close();

			PictureFrame[] pics = Frames(Parse(f), FrameID.Picture).Cast<PictureFrame>().ToArray();
			Assert.Equal(2, pics.Length);
			var added = pics.Single(x => x.Type == PictureType.Band);
			Assert.Equal(("image/jpeg", "\u00dcber \u4e00"), (added.MimeType, added.Description));
			Assert.Equal(B(0xFF, 0xD8, 0, 1), added.ImageBytes);
		}

		// credits and synchronised lyrics in UTF-16, and a price read under a comma-decimal culture
		[Fact]
		public void SpecialFrames_RoundTrip()
		{
			string f = Write("a.mp3", Full(1024));
			CultureInfo culture = CultureInfo.CurrentCulture;
			// de-DE writes a comma as decimal separator, so a price formatted or parsed with the
			// current culture would not come back as 12.50; the culture is restored in finally.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				ParseResults r = p.OpenParse(f, true);
				var credits = new MusicianListFrame();
				credits.CreateNewItem("Gitarre", new[] { "J\u00fcrgen", "Ann" });
				credits.CreateNewItem("Drums", new[] { "Bo" });
				var lyrics = new SynchronizedLyricsFrame { Language = "deu", Description = "\u00dcber" };
				lyrics.AddPiece(new SyncLyricPiece { Text = "Eins \u4e00", Time = 1000 });
				lyrics.AddPiece(new SyncLyricPiece { Text = "Zwei", Time = 2000 });
				r.Tag.Frames.Add(credits);
				r.Tag.Frames.Add(lyrics);
				r.Tag.Frames.Add(new OwnershipFrame { CurrencyCode = "USD", Price = 12.50m, Purchased = new DateTime(2020, 1, 2), Seller = "Shop" });
				p.Update(r);
				p.Close();

				ParseResults r2 = Parse(f);
				// Each credit comes back as its role plus its names in order, with the umlaut
				// intact.
				Assert.Equal(new[] { "Gitarre:J\u00fcrgen,Ann", "Drums:Bo" },
					First<MusicianListFrame>(r2, FrameID.MusicianCredits).Items.Select(i => i.Key + ":" + string.Join(",", i.GetNames())));
				var lyrics2 = First<SynchronizedLyricsFrame>(r2, FrameID.LyricsSynch);
				Assert.Equal("\u00dcber", lyrics2.Description);
				Assert.Equal(new[] { "Eins \u4e00@1000", "Zwei@2000" }, lyrics2.Pieces.Select(x => x.Text + "@" + x.Time));
				Assert.Equal(12.50m, First<OwnershipFrame>(r2, FrameID.Ownership).Price);
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void V24FooterTag_AtTheEnd_CanBeSaved()
		{
			byte[] frames = F("TIT2", Text("Footer"));
			// A v2.4 tag with a footer: "ID3", version 4, flags 0x10 and a synch-safe size, the
			// frames, then a "3DI" footer repeating them; it sits after the audio and before a V1
			// block.
			byte[] tag = Cat(L1("ID3"), B(4, 0, 0x10), SynchSafe(frames.Length), frames, L1("3DI"), B(4, 0, 0x10), SynchSafe(frames.Length));
			string f = Write("v24.mp3", Cat(Audio(), tag, V1("V1", "", "", "", "", 1, 255)));
			ParseResults r = p.OpenParse(f, true);
			Assert.Contains(2.4m, r.Tag.Versions);
			Assert.Equal("Footer", TextOf(r, FrameID.Title));
			// Moving the tag to the front needs a copy, so Update returns true; afterwards the
			// header is at byte 0 and the audio starts at 2048.
			Assert.True(p.Update(r));
			p.Close();

			byte[] b = File.ReadAllBytes(f);
			Assert.Equal("ID3", Latin1.GetString(b, 0, 3));
			Assert.Equal(Audio(), b.Skip(2048).Take(Audio().Length).ToArray());
			Assert.Equal(2048 + Audio().Length + 128, b.Length);
			Assert.Equal("Footer", TextOf(Parse(f), FrameID.Title));
		}
	}
}
