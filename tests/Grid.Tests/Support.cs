/*
 * Builds what every Grid test runs in: a per-run settings home, a temp folder of generated MP3s, a
 * started ProcessorManager and a GridViewer docked in a shown form. The constructor writes the
 * files, starts the manager, starts and activates the viewer, and calls Open, which scans the
 * folder and hands the result to the viewer; tests call Open again to reload from disk. Pump, Get
 * and Call are the message-loop and reflection helpers that reach private members, and OnDialog
 * answers the next modal window from a UI timer. Dispose closes the form, shuts the manager down
 * and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ID3.Tests;
using Talritix.NTag;
using Talritix.Onyx5.Export;
using Talritix.Onyx5.Plugin.GridViewer;
using Xunit;

namespace Grid.Tests
{
	/// <summary>A temp folder of MP3s, the processor manager and a GridViewer showing the folder in a form.</summary>
	class GridFixture : IDisposable
	{
		public static readonly string Home;
		static GridFixture()
		{
			// Both XDG variables point at one fresh folder per test run, shared by every fixture
			// in it.
			Home = Path.Combine(Path.GetTempPath(), "gridtests_home_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Home);
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Home);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
			// Under Mono an empty clipboard gives no data object at all (GuiUtils.GetClipboardText fails).
			Talritix.Onyx5.UICommon.GuiUtils.SetClipboardText("-");
		}

		public string Folder;
		public ProcessorManager Manager;
		public GridViewer Viewer;
		public Form Host;

		public GridFixture(int files = 3, bool picture = false)
		{
			Folder = Path.Combine(Path.GetTempPath(), "gridtests_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			for (int i = 1; i <= files; i++)
			{
				// For file i the title is "Song i" and the name "0i - Song i.mp3", e.g. i = 2
				// gives "02 - Song 2.mp3"; all files carry the same artist, album, track, year,
				// genre, media and credits frames.
				var frames = Mp3.Texts("TIT2", "Song " + i, "TPE1", "Artist", "TALB", "Album", "TRCK", "1", "TYER", "2001",
					"TCON", "(17)", "TMED", "CD", "TMCL", "guitar\0Bob").ToList();
				if (picture) frames.Add(Mp3.F("APIC", Mp3.Cat(Mp3.Text("image/png"), Mp3.B(0, 3, 0), Png())));
				Mp3.Save(Path.Combine(Folder, string.Format("0{0} - Song {0}.mp3", i)), frames.ToArray());
			}
			var opts = new ProcessorOptions();
			// Processor plugins are looked up in the folder the test assembly was loaded from.
			opts.PluginFolder = Path.GetDirectoryName(typeof(GridFixture).Assembly.Location);
			Manager = new ProcessorManager(opts);
			Manager.Startup();
			Viewer = new GridViewer();
			Host = new Form { Width = 1000, Height = 600 };
			Viewer.Dock = DockStyle.Fill;
			Host.Controls.Add(Viewer);
			Host.Show();
			((IViewerControl)Viewer).Startup(Manager);
			((IViewerControl)Viewer).Activate();
			Open();
		}

		public void Open()
		{
			var scanner = new OpenSetScanner(Manager);
			scanner.StartScan(Folder, null, false, 0, null, new[] { "*.mp3" }, OpenPatternMatching.Simple);
			var result = new ScanResultSet { FolderName = Folder, Scanset = scanner.OpenSet };
			((IViewerControl)Viewer).DisplayScanResults(result);
			Pump();
		}

		public static byte[] Png()
		{
			using (var bmp = new System.Drawing.Bitmap(4, 4))
			using (var ms = new MemoryStream())
			{
				bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The grid is the viewer's private gridFiles field, read by reflection on each access.
		/// </summary>
		public DataGridView Grid { get { return Get<DataGridView>(Viewer, "gridFiles"); } }

		public DataGridViewCell Cell(int row, string col) { return Grid.Rows[row].Cells[col]; }

		/// <summary>Selects the cells and presses the toolbar button of the command.</summary>
		public void Command(string name, params DataGridViewCell[] cells)
		{
			if (cells.Length > 0)
			{
				Grid.CurrentCell = cells[0];
				Grid.ClearSelection();
				foreach (var c in cells) c.Selected = true;
			}
			// Mono raises no SelectionChanged for a selection made from code.
			Call(Viewer, "gridFiles_SelectionChanged", Grid, EventArgs.Empty);
			ToolStripItem btn = Viewer.ViewerButtons.Items["toolBtn" + name];
			// A disabled button would make PerformClick do nothing, so the test fails here with
			// the command name instead.
			Assert.True(btn.Enabled, name + " is disabled");
			btn.PerformClick();
			Pump();
		}

		public ParseResults Parse(string file)
		{
			ITagProcessor p = Manager.GetProcessorForFile(file);
			// Closing right after the parse releases the file, while the returned results are
			// still read afterwards.
			ParseResults r = p.OpenParse(file);
			p.Close();
			return r;
		}

		public string TextOf(string file, FrameID id)
		{
			return OpenSetScanner.SafeGetTextFrame(Parse(file), id);
		}

		public static void Pump(int ms = 0)
		{
			// Runs the message loop in 10 ms steps until at least ms milliseconds pass; with 0 it
			// still does one step plus a final DoEvents.
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			do { Application.DoEvents(); System.Threading.Thread.Sleep(10); } while (DateTime.Now < end);
			Application.DoEvents();
		}

		public static T Get<T>(object o, string field)
		{
			// Walks up the base types because GetField does not return private fields declared on
			// a base class; throws MissingFieldException when no type in the chain declares the
			// field.
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null) return (T)f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, field);
		}

		public static object Call(object o, string method, params object[] args)
		{
			for (Type t = o.GetType(); ; t = t.BaseType)
			{
				// DeclaredOnly looks at one type per step, so the most derived declaration of the
				// name is invoked.
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (m != null) return m.Invoke(o, args);
			}
		}

		public void Dispose()
		{
			Host.Close();
			Host.Dispose();
			Manager.Shutdown();
			// An IOException while deleting is swallowed, so a file still held open does not fail
			// the test.
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}

	/// <summary>Runs an action on the next modal window that opens (polled by a UI timer).</summary>
	class OnDialog : IDisposable
	{
		readonly Timer timer = new Timer { Interval = 50 };
		readonly HashSet<Form> before = new HashSet<Form>();
		public Exception Error;
		public bool Done;

		public OnDialog(Action<Form> action)
		{
			// Forms already open are recorded so that only a window opened later is acted on.
			foreach (Form f in Application.OpenForms) before.Add(f);
			// The WinForms timer ticks on the UI thread, also inside a modal dialog's message
			// loop, so the action runs while the call that opened the dialog is still blocked.
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (before.Contains(f) || !f.Visible) continue;
					timer.Stop();
					// The timer stops before the action, so a nested dialog needs its own
					// OnDialog; an exception is kept and the form closed so the blocked call can
					// return.
					try { action(f); } catch (Exception ex) { Error = ex; f.Close(); }
					Done = true;
					return;
				}
			};
			timer.Start();
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
			// Disposing rethrows the captured exception, and fails when no new window was seen at
			// all.
			if (Error != null) throw new Exception("in dialog", Error);
			Assert.True(Done, "no dialog opened");
		}
	}
}
