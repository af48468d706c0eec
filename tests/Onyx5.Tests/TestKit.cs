using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ID3.Tests;
using Talritix.NTag;

namespace Onyx5.Tests
{
	/// <summary>Test folders, MP3 files and a UI thread to drive the windows on.</summary>
	static class Kit
	{
		static Kit()
		{
			// Per-user settings go to a folder of the test run, never the user's own.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", NewFolder("xdg"));
		}

		public static string NewFolder(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), "onyx5tests", name + "_" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static void Init() { }

		/// <summary>A tag whose size runs past the end of the file: the ID3 processor throws on it.</summary>
		public static string BrokenMp3(string path)
		{
			File.WriteAllBytes(path, new byte[] { (byte)'I', (byte)'D', (byte)'3', 3, 0, 0, 0, 0, 2, 1, (byte)'T', (byte)'I', (byte)'T', (byte)'2', 0, 0, 0x10, 0 });
			return path;
		}

		/// <summary>a1, a2 (Abba), b1 (Beatles), c1 (Coldplay), sub/d1 (Doors), and a text file.</summary>
		public static string MusicFolder()
		{
			string dir = NewFolder("music");
			Mp3.Save(Path.Combine(dir, "a1.mp3"), Mp3.Texts("TIT2", "Song One", "TPE1", "Abba", "TALB", "Gold"));
			Mp3.Save(Path.Combine(dir, "a2.mp3"), Mp3.Texts("TIT2", "Song Two", "TPE1", "Abba", "TALB", "Gold"));
			Mp3.Save(Path.Combine(dir, "b1.mp3"), Mp3.Texts("TIT2", "Blue", "TPE1", "Beatles", "TALB", "Red"));
			Mp3.Save(Path.Combine(dir, "c1.mp3"), Mp3.Texts("TIT2", "Cold", "TPE1", "Coldplay", "TALB", "X"));
			Mp3.Save(Path.Combine(dir, "sub", "d1.mp3"), Mp3.Texts("TIT2", "Deep", "TPE1", "Doors", "TALB", "Live"));
			File.WriteAllText(Path.Combine(dir, "notes.txt"), "not music");
			return dir;
		}

		static ProcessorManager manager;

		/// <summary>A started manager on the test folder, where the ID3 processor is.</summary>
		public static ProcessorManager Manager()
		{
			if (manager == null) {
				manager = new ProcessorManager(new ProcessorOptions { PluginFolder = Path.GetDirectoryName(typeof(Kit).Assembly.Location) });
				manager.Startup();
			}
			return manager;
		}

		static Exception uiError;
		static System.Collections.Concurrent.BlockingCollection<Action> uiQueue;

		/// <summary>
		/// Runs the body on the one STA thread all the windows of the run live on (Mono's
		/// WinForms keeps to one UI thread), and rethrows what it threw.
		/// </summary>
		public static void UI(Action body)
		{
			if (uiQueue == null) {
				uiQueue = new System.Collections.Concurrent.BlockingCollection<Action>();
				Thread t = new Thread(() => { foreach (Action a in uiQueue.GetConsumingEnumerable()) a(); });
				t.IsBackground = true;
				t.SetApartmentState(ApartmentState.STA);
				t.Start();
			}
			uiError = null;
			ManualResetEvent done = new ManualResetEvent(false);
			uiQueue.Add(() => { try { body(); } catch (Exception e) { uiError = e; } done.Set(); });
			if (!done.WaitOne(120000)) throw new TimeoutException("UI thread hung");
			if (uiError != null) ExceptionDispatchInfo.Capture(uiError).Throw();
		}

		/// <summary>Pumps messages until the condition holds.</summary>
		public static void Until(Func<bool> cond, int ms = 20000)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!cond()) {
				Application.DoEvents();
				Thread.Sleep(20);
				if (sw.ElapsedMilliseconds > ms) throw new TimeoutException("condition not met");
			}
		}

		/// <summary>
		/// Once a visible form of type T is ready (also inside a modal loop), runs act on it; an
		/// exception closes the form and is rethrown by UI.
		/// </summary>
		public static void When<T>(Func<T, bool> ready, Action<T> act) where T : Form
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate {
				foreach (Form f in Application.OpenForms) {
					T form = f as T;
					if (form != null && form.Visible && ready(form)) {
						timer.Stop();
						timer.Dispose();
						try { act(form); }
						catch (Exception e) { uiError = e; form.Close(); }
						return;
					}
				}
			};
			timer.Start();
		}

		public static T Ctl<T>(Control parent, string name) where T : Control
		{
			Control[] found = parent.Controls.Find(name, true);
			if (found.Length == 0) throw new ArgumentException("no control " + name);
			return (T)found[0];
		}

		public static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		/// <summary>What a user edit in a property grid raises.</summary>
		public static void RaiseEdited(Form dlg)
		{
			dlg.GetType().GetMethod("propCtl_PropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dlg, new object[] { null, null });
		}
	}
}
