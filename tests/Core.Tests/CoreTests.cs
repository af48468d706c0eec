/*
 * Checks the NTag core with xunit. A shared Folders fixture is built once for each test class that
 * declares it through IClassFixture, and those classes read its paths. It holds a temporary
 * plug-in folder with only the Lyrics processor copied from the test output folder, a folder of
 * two plain files and an empty folder. The console client is called through reflection:
 * Console.Out and the current directory are swapped and then restored around each call, so its
 * exit code and printed text can be asserted. Other classes need no fixture and build their own
 * managers, frames, maps and loggers inline.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Talritix.NTag;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// A temporary plug-in folder holding only the Lyrics processor, and a folder of plain files.
	/// </summary>
	public sealed class Folders : IDisposable
	{
		/// <summary>
		/// The "N" format gives 32 hex digits with no hyphens, so each fixture instance gets its
		/// own folder under the temp path.
		/// </summary>
		public readonly string Root = Path.Combine(Path.GetTempPath(), "coret_" + Guid.NewGuid().ToString("N"));
		public string Plugins { get { return Path.Combine(Root, "plugins"); } }
		public string Files { get { return Path.Combine(Root, "files"); } }
		/// <summary>
		/// Nothing is ever written here, so a manager pointed at it finds no processors at all.
		/// </summary>
		public string Empty { get { return Path.Combine(Root, "empty"); } }

		public Folders()
		{
			Directory.CreateDirectory(Plugins);
			Directory.CreateDirectory(Files);
			Directory.CreateDirectory(Empty);
			// The Lyrics assembly must sit in the test output folder. If it is missing, File.Copy
			// throws and the fixture fails for every test that uses it.
			string lyrics = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Talritix.NTag.Processor.Lyrics.dll");
			File.Copy(lyrics, Path.Combine(Plugins, Path.GetFileName(lyrics)));
			// The Files folder holds exactly these two entries, and the "2 found" count in the
			// client test depends on that. The three-byte .mp3 is not a valid tag file.
			File.WriteAllText(Path.Combine(Files, "a.txt"), "text");
			File.WriteAllBytes(Path.Combine(Files, "b.mp3"), new byte[] { 1, 2, 3 });
		}

		public void Dispose()
		{
			// Only IOException is swallowed, so a folder still in use is simply left behind and
			// does not fail the run.
			try { Directory.Delete(Root, true); } catch (IOException) { }
		}
	}

	public class CmdClientJobs : IClassFixture<Folders>
	{
		readonly Folders f;
		public CmdClientJobs(Folders f) { this.f = f; }

		/// <summary>Runs the console client's Main in <paramref name="cwd"/>; returns exit code and output.</summary>
		static Tuple<int, string> Run(string cwd, params string[] args)
		{
			// Main is looked up as a static non-public method, so the entry point must stay that
			// way or this returns null and Invoke throws.
			MethodInfo main = typeof(Talritix.NTag.SimpleCmdClient.Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
			TextWriter old = Console.Out;
			string oldDir = Environment.CurrentDirectory;
			// Output is captured in memory rather than written to the real console, so the test
			// can inspect every line the client prints.
			StringWriter sw = new StringWriter();
			try {
				Console.SetOut(sw);
				Environment.CurrentDirectory = cwd;
				// The args array is wrapped in an object[] so that it goes in as Main's single
				// string[] parameter instead of being spread. The result is unboxed as the exit
				// code, so Main must return int.
				int rc = (int) main.Invoke(null, new object[] { args });
				return Tuple.Create(rc, sw.ToString());
			} finally {
				Console.SetOut(old);
				Environment.CurrentDirectory = oldDir;
			}
		}

		[Fact]
		public void HelpExits1()
		{
			// Asking for help is not a success: the client prints its syntax and returns 1.
			var r = Run(f.Plugins, "/?");
			Assert.Equal(1, r.Item1);
			Assert.Contains("SYNTAX", r.Item2);
		}

		[Fact]
		public void MissingFolderExits2()
		{
			// The exit codes tested here are 2 for a path that does not exist, 3 for a name that
			// is not valid (a single space), and 0 after any scan that ran.
			var r = Run(f.Plugins, Path.Combine(f.Root, "nothere"));
			Assert.Equal(2, r.Item1);
			Assert.Contains("does not exist", r.Item2);
		}

		[Fact]
		public void InvalidFolderNameExits3()
		{
			var r = Run(f.Plugins, " ");
			Assert.Equal(3, r.Item1);
			Assert.Contains("invalid name", r.Item2);
		}

		[Fact]
		public void FolderOfFilesScannedNoneRecognised()
		{
			var r = Run(f.Plugins, f.Files);
			Assert.Equal(0, r.Item1);
			Assert.Contains("Scanning folder: " + new DirectoryInfo(f.Files).FullName, r.Item2);
			// The "2" is a.txt plus b.mp3. Neither is recognised, yet the exit code is still 0.
			Assert.Contains("No files in the 2 found were recognised as tagging files", r.Item2);
		}

		[Fact]
		public void NoArgumentScansCurrentFolder()
		{
			var r = Run(f.Plugins);
			Assert.Equal(0, r.Item1);
			Assert.Contains("Scanning folder: " + new DirectoryInfo(f.Plugins).FullName, r.Item2);
			// With no argument the current directory, here the plug-in folder, is scanned. It
			// holds only the copied Lyrics assembly, hence "1".
			Assert.Contains("No files in the 1 found were recognised", r.Item2);
		}
	}

	public class ManagerRules : IClassFixture<Folders>
	{
		readonly Folders f;
		public ManagerRules(Folders f) { this.f = f; }

		[Fact]
		public void StartFindsLyricsThenStopAndNotStartedErrors()
		{
			// Before Startup, every query throws NTagException with the not-started message;
			// GetProcessors is one such query.
			ProcessorManager m = new ProcessorManager(new ProcessorOptions { PluginFolder = f.Plugins });
			NTagException e = Assert.Throws<NTagException>(() => m.GetProcessors());
			Assert.Equal("The NTag library has not been started", e.Message);

			m.Startup();
			Assert.True(m.Started);
			ITagProcessor lyrics = m.GetProcessor("Lyrics");
			Assert.Equal(50, lyrics.Priority);
			// For a file it cannot handle, GetProcessorForFile returns null rather than throwing;
			// the three-byte b.mp3 is such a file.
			Assert.Null(m.GetProcessorForFile(Path.Combine(f.Files, "b.mp3")));
			// A second Startup is refused. After Shutdown, Started is false and queries throw
			// again, so the manager can be checked in and out of the started state.
			Assert.Equal("The NTag library has already been started", Assert.Throws<NTagException>(() => m.Startup()).Message);

			m.Shutdown();
			Assert.False(m.Started);
			Assert.Throws<NTagException>(() => m.GetProcessorForFile("x"));
		}

		[Fact]
		public void NoProcessorsIsNTagException()
		{
			ProcessorManager m = new ProcessorManager(new ProcessorOptions { PluginFolder = f.Empty });
			// A folder with no processors makes Startup throw, and Started stays false, so a
			// failed start leaves the manager stopped.
			Assert.Equal("No tag processors were found", Assert.Throws<NTagException>(() => m.Startup()).Message);
			Assert.False(m.Started);
		}

		[Fact]
		public void AssemblyWithUnloadableTypeIsSkipped()
		{
			// Talritix.Broken.dll holds a type whose base class lives in Gone.dll, which is never saved.
			string dir = Path.Combine(f.Root, "broken");
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(f.Plugins, "Talritix.NTag.Processor.Lyrics.dll"), Path.Combine(dir, "Talritix.NTag.Processor.Lyrics.dll"));
			// Gone is defined with Save access but Save is never called on it, so only the Broken
			// assembly reaches the folder, beside a working Lyrics copy.
			AssemblyBuilder gone = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Gone"), AssemblyBuilderAccess.Save, dir);
			Type baseType = gone.DefineDynamicModule("Gone.dll").DefineType("Gone", TypeAttributes.Public).CreateType();
			AssemblyBuilder broken = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Talritix.Broken"), AssemblyBuilderAccess.Save, dir);
			broken.DefineDynamicModule("Talritix.Broken.dll").DefineType("Broken", TypeAttributes.Public, baseType).CreateType();
			broken.Save("Talritix.Broken.dll");

			ProcessorManager m = new ProcessorManager(new ProcessorOptions { PluginFolder = dir });
			m.Startup();
			// Startup still succeeds, and Lyrics is the single processor returned. The assembly
			// whose types cannot load is passed over instead of aborting the whole scan.
			Assert.Equal("Lyrics", Assert.Single(m.GetProcessors()).Name);
			m.Shutdown();
		}
	}

	public class FrameRules
	{
		[Fact]
		public void EditCancelRestoresAndEndKeeps()
		{
			TextFrame t = (TextFrame) Frames.CreateFrameForID(FrameID.Title);
			Assert.Equal(FrameID.Title, t.ID);
			// Text trims surrounding spaces, so "  Old " is stored as "Old".
			t.Text = "  Old ";
			Assert.Equal("Old", t.Text);
			IFrameSet set = FrameArray.Create();
			set.Add(t);
			// The set's hash follows its frames' contents: it differs while Text is "New" and is
			// equal again once CancelEdit restores "Old".
			int hash = set.GetHashCode();
			string changed = null;
			t.PropertyChanged += (s, e) => changed = e.PropertyName;

			// Inside BeginEdit, changes still raise PropertyChanged at once, with the name "Text".
			// CancelEdit rolls back to the snapshot, while EndEdit keeps the change.
			t.BeginEdit();
			t.Text = "New";
			Assert.Equal("Text", changed);
			Assert.NotEqual(hash, set.GetHashCode());
			t.CancelEdit();
			Assert.Equal("Old", t.Text);
			Assert.Equal(hash, set.GetHashCode());

			t.BeginEdit();
			t.Text = "New";
			t.EndEdit();
			Assert.Equal("New", t.Text);
			// ToString gives the frame ID, then each property as Name=Value; here that is "Title
			// Text=New".
			Assert.Equal("Title Text=New", t.ToString());
		}

		[Fact]
		public void CancelRestoresListsAndItems()
		{
			GenresFrame g = new GenresFrame();
			g.AddGenre(17);
			g.BeginEdit();
			// Genre 20, added during the edit, is dropped by CancelEdit, leaving only 17.
			g.AddGenre(20);
			g.CancelEdit();
			Assert.Equal(new[] { 17 }, g.Genres);

			MusicianListFrame m = new MusicianListFrame();
			OneManyItem item = m.CreateNewItem("Guitar", new[] { "Ann" });
			m.BeginEdit();
			// Both changes are undone by cancel: a name added to an item that existed before the
			// edit, and a whole new item. So the snapshot covers the items' own contents as well
			// as the list.
			item.AddName("Bob");
			m.CreateNewItem("Drums", new string[0]);
			m.CancelEdit();
			Assert.Single(m.Items);
			Assert.Equal(new[] { "Ann" }, m.Items[0].GetNames());
		}

		[Fact]
		public void YearIsTimeFrameAndSortIsStable()
		{
			// Year frames come back as TimeFrame, not TextFrame.
			Assert.IsType<TimeFrame>(Frames.CreateFrameForID(FrameID.Year));

			IFrameSet set = FrameArray.Create();
			TextFrame c1 = new TextFrame(FrameID.Comment), c2 = new TextFrame(FrameID.Comment);
			set.Add(c1); set.Add(new TextFrame(FrameID.Title)); set.Add(c2);
			// Title ends up before both Comment frames, and c1 stays ahead of c2 as they were
			// added, so frames with equal IDs keep their order.
			set.Sort();
			Assert.Equal(FrameID.Title, set[0].ID);
			Assert.Same(c1, set[1]);
			Assert.Same(c2, set[2]);
			Assert.Equal(2, set.GetFrameIDCount(FrameID.Comment));
		}
	}

	public class TextRules
	{
		[Theory]
		[InlineData(0, 5, null)]
		[InlineData(-1, -1, null)]
		[InlineData(7, 0, "7")]
		[InlineData(7, 12, "7/12")]
		public void TrackNumToCanonicalString(int num, int count, string expected)
		{
			// Count 0 gives the bare number ("7"), and both counts give "num/count". A number of 0
			// or below gives null, whatever the count.
			Assert.Equal(expected, TrackNumFrame.TrackNumToCanonicalString(num, count));
		}

		[Theory]
		[InlineData("", TrackNumFrame.TrackNumParseFormat.Empty)]
		[InlineData("5", TrackNumFrame.TrackNumParseFormat.Single)]
		[InlineData("12/5", TrackNumFrame.TrackNumParseFormat.Pair)]
		[InlineData("0", TrackNumFrame.TrackNumParseFormat.Invalid)]
		[InlineData("100", TrackNumFrame.TrackNumParseFormat.Invalid)]
		[InlineData("3/0", TrackNumFrame.TrackNumParseFormat.Invalid)]
		public void TrackParseFormat(string s, TrackNumFrame.TrackNumParseFormat expected)
		{
			// "12/5" is still a Pair even though the number exceeds the count. "0", "100" and a
			// zero count are Invalid, so each part must be from 1 to 99.
			Assert.Equal(expected, TrackNumFrame.GetParseFormat(s));
		}

		[Theory]
		[InlineData("CD/DD/remaster", "CD", "DD", "remaster")]
		[InlineData("CD/foo/bar", "CD", null, "foo/bar")]
		[InlineData("Wax cylinder", null, null, "Wax cylinder")]
		public void MediaDisplayString(string s, string pri, string sec, string refinement)
		{
			MediaFrame m = new MediaFrame();
			// Each case round-trips exactly. "CD/DD/remaster" fills all three parts. In
			// "CD/foo/bar" only CD is taken as primary and the rest stays as refinement. Text with
			// no known prefix goes wholly into Refinement.
			m.FromDisplayString(s);
			Assert.Equal(pri, m.Primary);
			Assert.Equal(sec, m.Secondary);
			Assert.Equal(refinement, m.Refinement);
			Assert.Equal(s, m.ToDisplayString());
		}

		[Fact]
		public void MediaStandardNameRejectsUnknown()
		{
			MediaFrame m = new MediaFrame();
			m.StandardName = "CD/DD";
			Assert.Equal("CD/DD", m.StandardName);
			// An unknown standard name throws ArgumentException and leaves the last good value in
			// place.
			Assert.Throws<ArgumentException>(() => m.StandardName = "Nope");
			Assert.Equal("CD/DD", m.StandardName);
		}

		[Fact]
		public void LowestStandardGenreSkipsSpecials()
		{
			GenresFrame g = new GenresFrame();
			g.AddGenre(GenreID.RX);
			// With only the special GenreID.RX present, the result is -3. Once 80 and 17 are
			// added, 17 is returned, so the special entry never counts as the lowest standard
			// genre.
			Assert.Equal(-3, g.GetLowestStandardGenre());
			g.AddGenre(80);
			g.AddGenre(17);
			Assert.Equal(17, g.GetLowestStandardGenre());
		}

	}

	public class OptionRules
	{
		class Opts : XmlOptionBase { }

		[Fact]
		public void AdhocsWorkBeforeLoad()
		{
			Opts o = new Opts();
			// Opts loads no XML. Before any load, Get returns null for a missing key, GetInt falls
			// back to its default, and Put takes effect at once.
			Assert.Null(o.Get("k"));
			Assert.Equal(3, o.GetInt("n", 3));
			o.Put("k", "v");
			Assert.Equal("v", o.Get("k"));
		}
	}

	public class FileMapRules
	{
		[Fact]
		public void DataSlicesFillTheGapsBetweenTags()
		{
			FileMap map = new FileMap();
			// A map without a FileSize refuses any slice with NTagException, since data gaps
			// cannot be worked out without it.
			Assert.Throws<NTagException>(() => map.AddSlice(new FileMapSlice(0, 10, SliceType.Tag, "V2")));
			map = new FileMap { FileSize = 1000 };
			Assert.True(map.AddSlice(new FileMapSlice(872, 128, SliceType.Tag, "V1")));
			Assert.True(map.AddSlice(new FileMapSlice(0, 100, SliceType.Tag, "V2")));
			// Adding a slice identical to one already present returns false instead of throwing.
			Assert.False(map.AddSlice(new FileMapSlice(0, 100, SliceType.Tag, "V2")));
			FileMapSlice data = Assert.Single(map.GetSlices(SliceType.Data));
			Assert.Equal(100, data.Offset);
			// The data slice fills the gap between the tags: it starts at the end of V2 (0 + 100 =
			// 100) and runs to the start of V1, so 872 − 100 = 772.
			Assert.Equal(772, data.Length);
			// Tag slices come back ordered by offset, though V1 at 872 was added first.
			Assert.Equal(new[] { 0, 872 }, map.GetSlices(SliceType.Tag).Select(s => s.Offset));
		}

		[Theory]
		[InlineData(50, 100, "File map slice 0 (offset 0, length 100) overlaps slice 1 (offset 50, length 100)")]
		[InlineData(950, 100, "File map slice 1 (offset 950, length 100) runs past the end of the file")]
		public void BadSlicesThrow(int offset, int length, string message)
		{
			FileMap map = new FileMap { FileSize = 1000 };
			map.AddSlice(new FileMapSlice(0, 100, SliceType.Tag, "a"));
			// Slices are numbered in offset order. The new slice at 50 overlaps slice 0, which
			// covers 0–100, and is itself slice 1. A slice at 950 of length 100 ends at 1050, past
			// the 1000-byte file.
			Assert.Equal(message, Assert.Throws<NTagException>(() => map.AddSlice(new FileMapSlice(offset, length, SliceType.Tag, "b"))).Message);
		}
	}

	public class LogRules
	{
		[Fact]
		public void MessagesReachListenersAndExpandToLines()
		{
			LogSinkEventArgs got = null;
			object from = null;
			LogSinkEventHandler h = (s, e) => { from = s; got = e; };
			// TagLog is static, so the handler is removed in finally to keep these messages from
			// reaching other tests.
			TagLogger.TagLog += h;
			try {
				TagLogger.Trace(this, "Loaded {0}", "x");
				Assert.Equal("Loaded x", got.Message);
				Assert.Equal(LogLevel.Trace, got.Level);
				// With no arguments the text is not run through formatting, so braces that are not
				// a valid format string come through unchanged.
				TagLogger.Warn(this, "path {not a format}");
				Assert.Equal("path {not a format}", got.Message);
				Assert.Equal(LogLevel.Warning, got.Level);
			} finally {
				TagLogger.TagLog -= h;
			}

			LogSink sink = new LogSink();
			sink.OnLog += h;
			sink.Error("me", new InvalidOperationException("bad"), "line1\nline2");
			// The handler still holds this sink's sender and args. The two-line message becomes
			// two items, followed by the exception text that contains "bad", and every item keeps
			// the Error level.
			LogItem[] lines = LogSinkEventArgs.ExpandToLines(from, got);
			Assert.Equal(new[] { "line1", "line2" }, lines.Take(2).Select(l => l.Msg));
			Assert.Contains("bad", lines[2].Msg);
			Assert.All(lines, l => Assert.Equal(LogLevel.Error, l.Level));

			LogCyclicBuffer buf = new LogCyclicBuffer();
			// The buffer keeps 1000 items, so the 1001st add drops m0. GetBuffer(true) returns
			// newest first: m1000 and m999 at the front, and m1 last.
			for (int i = 0; i < 1001; i++) buf.Add(this, new LogSinkEventArgs("m" + i, null, LogLevel.Info));
			LogBufferItem[] kept = buf.GetBuffer(true);
			Assert.Equal(1000, kept.Length);
			Assert.Equal(new[] { "m1000", "m999" }, kept.Take(2).Select(b => b.Args.Message));
			Assert.Equal("m1", kept[999].Args.Message);
		}
	}
}
