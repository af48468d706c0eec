/*
 * Drives the Onyx5 program's own windows on Kit's single UI thread and checks what each job leaves
 * behind on screen and in the saved settings. Each test builds fresh MP3 folders with Kit and Mp3.
 * Where a call shows a modal dialog, Kit.When is registered before that call, because ShowDialog
 * and menu clicks do not return until the dialog closes, and the When timer answers it from inside
 * the modal loop. Settings live in the shared AppCommonData instance, so several tests open a
 * second AppWindow to see what the first one saved, and some put settings back so later tests
 * start from the same state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ID3.Tests;
using Talritix.NTag;
using Talritix.Onyx5.Export;
using Talritix.Onyx5.Plugin.ExplorerViewer;
using Talritix.Onyx5.UICommon;
using Talritix.Onyx5.WinApp;
using Xunit;

namespace Onyx5.Tests
{
	/// <summary>One test per job of the Onyx5 main program, through its own windows.</summary>
	public class JobTests
	{
		/// <summary>
		/// Kit.Init is empty, but calling it runs Kit's static constructor, which points per-user
		/// settings at a test folder before any window reads them.
		/// </summary>
		public JobTests() { Kit.Init(); }

		/// <summary>
		/// One instance for the whole run: settings one window saves are what the next window, and
		/// the next test, reads.
		/// </summary>
		static AppCommonData ComData { get { return AppCommonData.Instance; } }

		static ExplorerViewer Explorer(Form w)
		{
			// Kit.Ctl searches every nested control by name, so this finds the viewer wherever the
			// window's layout puts it; the cast throws if the control found has another type.
			return (ExplorerViewer)Kit.Ctl<Control>(w, "ExplorerViewer");
		}

		/// <summary>
		/// The handler must be registered before the menu click, since the click opens the dialog
		/// modally and returns only once it is closed. The combo index is the enum value cast to
		/// int, so it relies on the combo items being in enum order.
		/// </summary>
		static void OpenAdvanced(AppWindow w, string folder, OpenPatternMatching matching = OpenPatternMatching.None, string pattern = null)
		{
			Kit.When<OpenAdvancedDialog>(d => true, d => {
				Kit.Ctl<TextBox>(d, "textFolder").Text = folder;
				if (pattern != null) {
					Kit.Ctl<ComboBox>(d, "dropPatternType").SelectedIndex = (int)matching;
					Kit.Ctl<TextBox>(d, "textAddPattern").Text = pattern;
					Kit.Ctl<Button>(d, "btnPattAdd").PerformClick();
				}
				Kit.Ctl<Button>(d, "btnOK").PerformClick();
			});
			((ToolStripMenuItem)Kit.Field(w, "menuFileOpenAdvanced")).PerformClick();
		}

		[Fact]
		public void MainWindow_OpensWithExplorer_SavesOnClose_AndNextStartRestoresIt()
		{
			string music = Kit.MusicFolder();
			Kit.UI(() => {
				AppWindow w = new AppWindow();
				w.Show();
				ExplorerViewer explorer = Explorer(w);
				explorer.ViewerButton.PerformClick();
				Assert.True(explorer.Visible);
				OpenAdvanced(w, music);
				// The open fills the tree later, so messages are pumped until the root node
				// appears.
				Kit.Until(() => Kit.Ctl<TreeView>(explorer, "treeCtl").Nodes.Count > 0);
				// The bounds are set just before Close so that the close stores them; the second
				// window must come back with exactly this rectangle.
				w.Bounds = new Rectangle(40, 50, 700, 500);
				w.Close();
			});
			Assert.Equal(music, ComData.Settings.RecentFolders[0]);
			Assert.Equal("Explorer", ComData.Settings.ViewerName);

			Kit.UI(() => {
				AppWindow w = new AppWindow();
				w.Show();
				TreeView tree = Kit.Ctl<TreeView>(Explorer(w), "treeCtl");
				// The second window reopens the recent folder by itself: five MP3s (a1, a2, b1, c1
				// and sub/d1), while notes.txt is not counted.
				Kit.Until(() => tree.Nodes.Count > 0 && tree.Nodes[0].Text == "5 scanned files");
				Assert.Equal(new Rectangle(40, 50, 700, 500), w.Bounds);
				Assert.True(Explorer(w).Visible);
				w.Close();
			});
		}

		[Fact]
		public void Open_ScansTheFolder_ExplorerShowsArtistsAndTitles_AndCancelStops()
		{
			string music = Kit.MusicFolder();
			Kit.UI(() => {
				OpenDialog dlg = new OpenDialog(Kit.Manager(), new OpenParameters(music) { MaximumFiles = 100 });
				Assert.Equal(DialogResult.OK, dlg.ShowDialog());
				// Five results: the four top-level MP3s plus sub/d1, showing the plain open
				// recurses and skips the text file.
				Assert.Equal(5, dlg.Result.Count);

				ExplorerViewer explorer = new ExplorerViewer();
				Form host = new Form();
				explorer.Dock = DockStyle.Fill;
				host.Controls.Add(explorer);
				host.Show();
				explorer.DisplayScanResults(dlg.Result);
				TreeView tree = Kit.Ctl<TreeView>(explorer, "treeCtl");
				TreeNode root = tree.Nodes[0];
				Assert.Equal("5 scanned files", root.Text);
				Assert.Equal("Scanned file count = 5", Kit.Ctl<Label>(explorer, "labelInfo").Text);
				TreeNode artists = root.Nodes[0];
				// Artists come out sorted, and Abba holds both of its songs.
				Assert.Equal(new[] { "Abba", "Beatles", "Coldplay", "Doors" }, artists.Nodes.Cast<TreeNode>().Select(n => n.Text));
				Assert.Equal(new[] { "Song One", "Song Two" }, artists.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
				// Selecting an artist node fills the title list with that artist's two songs.
				tree.SelectedNode = artists.Nodes[0];
				Assert.Equal(2, Kit.Ctl<ListView>(explorer, "lvTitles").Items.Count);
				host.Close();
			});

			// Three hundred files make the scan last long enough for the open button to turn into
			// Cancel, which is what the When condition waits for before clicking it.
			string big = Kit.NewFolder("big");
			for (int i = 0; i < 300; i++) {
				Mp3.Save(Path.Combine(big, "f" + i + ".mp3"), Mp3.Texts("TIT2", "T" + i));
			}
			Kit.UI(() => {
				OpenDialog dlg = new OpenDialog(Kit.Manager(), new OpenParameters(big) { MaximumFiles = 1000 });
				Kit.When<OpenDialog>(d => Kit.Ctl<Button>(d, "btnOpen").Text == "Cancel", d => Kit.Ctl<Button>(d, "btnOpen").PerformClick());
				Assert.Equal(DialogResult.Cancel, dlg.ShowDialog());
				// A cancelled open gives Cancel and leaves no result at all.
				Assert.Null(dlg.Result);
			});
		}

		[Fact]
		public void OpenAdvanced_RecursionPatternsMaximumAndIgnoreErrorsReachTheScan()
		{
			string music = Kit.MusicFolder();
			// a3.mp3 matches the A*.MP3 pattern below, so the broken file is actually reached by
			// the scan.
			Kit.BrokenMp3(Path.Combine(music, "a3.mp3"));
			Kit.UI(() => {
				OpenParameters p = new OpenParameters(null) { MaximumFiles = 1000 };
				Kit.When<OpenAdvancedDialog>(d => true, d => {
					Kit.Ctl<TextBox>(d, "textFolder").Text = music;
					// Recursion off keeps sub/d1 out, whatever the pattern.
					Kit.Ctl<CheckBox>(d, "chkRecurse").Checked = false;
					Kit.Ctl<CheckBox>(d, "chkIgnoreError").Checked = true;
					Kit.Ctl<NumericUpDown>(d, "spinMaxFiles").Value = 10;
					Kit.Ctl<ComboBox>(d, "dropPatternType").SelectedIndex = (int)OpenPatternMatching.Simple;
					// The pattern is upper case while the files are lower case; the expected a1
					// and a2 show that Simple matching ignores case here.
					Kit.Ctl<TextBox>(d, "textAddPattern").Text = "A*.MP3";
					Kit.Ctl<Button>(d, "btnPattAdd").PerformClick();
					Kit.Ctl<Button>(d, "btnOK").PerformClick();
				});
				Assert.Equal(DialogResult.OK, new OpenAdvancedDialog(p).ShowDialog());
				// OK writes the dialog's values back into the parameters passed in.
				Assert.Equal(10, p.MaximumFiles);

				OpenDialog dlg = new OpenDialog(Kit.Manager(), p);
				Assert.Equal(DialogResult.OK, dlg.ShowDialog());
				// a1 and a2 are read; the broken a3 is passed over; b1, c1 and sub/d1 never match.
				Assert.Equal(new[] { "a1.mp3", "a2.mp3" }, dlg.Result.Scanset.tblOpen.Rows.Cast<OpenDS.tblOpenRow>().Select(r => Path.GetFileName(r.FileName)));

				p.IgnoreErrors = false;
				// With errors no longer ignored, the same broken a3.mp3 aborts the whole open.
				Assert.Equal(DialogResult.Abort, new OpenDialog(Kit.Manager(), p).ShowDialog());
			});
		}

		[Fact]
		public void ProcessorSettings_ApplyKeeps_CancelGoesBackToTheApplied_AndOptionsEditAppSettings()
		{
			IProcessorOptions opts = Kit.Manager().GetProcessor("ID3").Options;
			// The option is reached through its property descriptor, as the property grid does, so
			// the dialog sees the same object being changed.
			var saveV1 = System.ComponentModel.TypeDescriptor.GetProperties(opts)["SaveV1"];
			bool before = (bool)saveV1.GetValue(opts);
			Kit.UI(() => {
				ProcessorSettingsDialog dlg = new ProcessorSettingsDialog(Kit.Manager());
				dlg.Show();
				ComboBox drop = Kit.Ctl<ComboBox>(dlg, "dropProcessor");
				drop.SelectedIndex = drop.Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith("ID3"));
				Button apply = Kit.Ctl<Button>(dlg, "btnApply");
				// Apply stays disabled until an edit is reported.
				Assert.False(apply.Enabled);

				saveV1.SetValue(opts, !before);
				// Setting the property directly raises no grid event, so RaiseEdited calls the
				// dialog's own PropertyValueChanged handler as a user edit would.
				Kit.RaiseEdited(dlg);
				Assert.True(apply.Enabled);
				apply.PerformClick();
				Assert.False(apply.Enabled);

				// The value is put back and the dialog closed without Apply; the check after the
				// UI block shows Close returns to the last applied value, not to this one.
				saveV1.SetValue(opts, before);
				Kit.RaiseEdited(dlg);
				dlg.Close();
			});
			Assert.Equal(!before, (bool)saveV1.GetValue(opts));
			// Restores the option for the other tests.
			saveV1.SetValue(opts, before);

			Kit.UI(() => {
				AppWindow w = new AppWindow();
				w.Show();
				bool reopen = ComData.Settings.ReopenStartup;
				Kit.When<SettingsDialog>(d => true, d => {
					((AppSettings)Kit.Ctl<PropertyGrid>(d, "propCtl").SelectedObject).ReopenStartup = !reopen;
					Kit.RaiseEdited(d);
					Kit.Ctl<Button>(d, "btnOK").PerformClick();
				});
				((ToolStripMenuItem)Kit.Field(w, "menuToolsOptions")).PerformClick();
				Assert.Equal(!reopen, ComData.Settings.ReopenStartup);
				w.Close();
			});
		}

		[Fact]
		public void ProcessorSettings_OkKeepsTheEdit_SoTheNextSaveWritesNoTagGenerator()
		{
			ITagProcessor id3 = Kit.Manager().GetProcessor("ID3");
			var generator = System.ComponentModel.TypeDescriptor.GetProperties(id3.Options)["SaveTagGeneratorFrame"];
			Kit.UI(() => {
				Kit.When<ProcessorSettingsDialog>(d => true, d => {
					ComboBox drop = Kit.Ctl<ComboBox>(d, "dropProcessor");
					drop.SelectedIndex = drop.Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith("ID3"));
					generator.SetValue(id3.Options, false);
					Kit.RaiseEdited(d);
					Kit.Ctl<Button>(d, "btnOK").PerformClick();
				});
				// The When handler picks the ID3 processor, edits, and presses OK while this
				// ShowDialog is waiting.
				Assert.Equal(DialogResult.OK, new ProcessorSettingsDialog(Kit.Manager()).ShowDialog());
			});
			string f = Mp3.Save(Path.Combine(Kit.NewFolder("gen"), "g.mp3"), Mp3.Texts("TIT2", "T"));
			id3.Update(id3.OpenParse(f, true));
			id3.Close();
			// The option is reset only after Update and Close, so the file has already been
			// written under the edited setting.
			generator.SetValue(id3.Options, true);
			// The file bytes are read as text, so the frame text would show up if it had been
			// written.
			Assert.DoesNotContain("TagGenerator", File.ReadAllText(f));
		}

		[Fact]
		public void OpenAdvanced_KeepsItsPatterns_ForThePlainOpenAndTheNextStart()
		{
			string music = Kit.MusicFolder();
			Kit.UI(() => {
				AppWindow w = new AppWindow();
				w.Show();
				// a bad pattern fails the open and is not kept for the next one
				Kit.When<Form>(d => d.GetType().Name == "MessageBoxForm", d => d.AcceptButton.PerformClick());
				// "([" is not a valid regex, so this open fails and the pattern must not be kept.
				OpenAdvanced(w, music, OpenPatternMatching.Regex, "([");
				OpenAdvanced(w, music, OpenPatternMatching.Simple, "a*");
				// a3.mp3 is added after the advanced open, so the count below proves the plain
				// open scans again with the kept pattern: a1, a2 and a3 match a*.
				Mp3.Save(Path.Combine(music, "a3.mp3"), Mp3.Texts("TIT2", "Three"));
				// The folder browser is accepted as offered, which the expected status shows is
				// the music folder.
				Kit.When<Form>(d => d.Text == "Browse For Folder", d => d.AcceptButton.PerformClick());
				((ToolStripMenuItem)Kit.Field(w, "menuFileOpen")).PerformClick();
				string status = ((ToolStripStatusLabel)Kit.Field(w, "statusMessage")).Text;
				// What the next start reads; then the settings go back to none for the other tests.
				AppSettings saved = new AppSettings();
				// The saved settings file is read first; the in-memory settings are reset before
				// Close so the window closes with no pattern set.
				saved.Load(ComData.UniqueInfo.GetUniqueFile("onyx5.xml", true));
				ComData.Settings.OpenPatterns = null;
				ComData.Settings.Matching = OpenPatternMatching.None;
				w.Close();
				Assert.Equal("3 files opened from " + music, status);
				Assert.Equal(new[] { "a*" }, saved.OpenPatterns);
				Assert.Equal(OpenPatternMatching.Simple, saved.Matching);
			});
		}

		static void ToggleView(AppWindow w)
		{
			// Each click toggles its item, so calling this twice puts the view back as it was.
			foreach (string item in new[] { "menuViewToolbar", "menuViewStatusbar", "menuViewLargeIcons" })
				((ToolStripMenuItem)Kit.Field(w, item)).PerformClick();
		}

		[Fact]
		public void View_ToolbarStatusBarAndLargeIcons_SwitchAtOnce_AndAreKeptForTheNextStart()
		{
			// Holds the large-icon toolbar height from the first window for the second one to
			// match.
			int large = 0;
			Kit.UI(() => {
				AppWindow w = new AppWindow();
				w.Show();
				ToolStrip bar = (ToolStrip)Kit.Field(w, "toolMain");
				int small = bar.Height;
				try {
					ToggleView(w);
					large = bar.Height;
					Assert.True(large > small);
					Assert.False(bar.Visible || ((StatusStrip)Kit.Field(w, "statusMain")).Visible);
					Assert.True(((ToolStripMenuItem)Kit.Field(w, "menuViewLargeIcons")).Checked);
				} finally { w.Close(); }
			});
			Kit.UI(() => {
				AppWindow w = new AppWindow();
				w.Show();
				ToolStrip bar = (ToolStrip)Kit.Field(w, "toolMain");
				try {
					Assert.Equal(large, bar.Height);
					Assert.False(bar.Visible || ((StatusStrip)Kit.Field(w, "statusMain")).Visible);
					Assert.False(((ToolStripMenuItem)Kit.Field(w, "menuViewToolbar")).Checked);
				} finally { ToggleView(w); w.Close(); }
			});
		}

		[Fact]
		public void Explorer_TreeMenuShowsAndSwitchesTheIconSize()
		{
			Kit.UI(() => {
				ExplorerViewer explorer = new ExplorerViewer();
				Form host = new Form();
				explorer.Dock = DockStyle.Fill;
				host.Controls.Add(explorer);
				host.Show();
				// A null result still gives a root node, whose height tells small from large
				// icons.
				explorer.DisplayScanResults(null);
				TreeView tree = Kit.Ctl<TreeView>(explorer, "treeCtl");
				ContextMenuStrip menu = tree.ContextMenuStrip;
				int small = tree.Nodes[0].Bounds.Height;
				menu.Show(tree, Point.Empty);
				// Item 1 is the small-icon entry and starts checked; item 0 switches to large
				// icons, at least 32 pixels high.
				Assert.True(((ToolStripMenuItem)menu.Items[1]).Checked);
				menu.Items[0].PerformClick();
				Assert.True(tree.Nodes[0].Bounds.Height >= 32);
				menu.Show(tree, Point.Empty);
				Assert.True(((ToolStripMenuItem)menu.Items[0]).Checked && !((ToolStripMenuItem)menu.Items[1]).Checked);
				menu.Items[1].PerformClick();
				Assert.Equal(small, tree.Nodes[0].Bounds.Height);
				host.Close();
			});
		}

		[Fact]
		public void LogWindow_ShowsBufferedAndNewLines_CopiesAndClears()
		{
			// Settings may still be null when this test runs alone; the logger is given some
			// before it is used.
			if (ComData.Settings == null) ComData.Settings = new AppSettings();
			// This line is logged before the window exists, so the window must show buffered
			// lines; the "{x}" argument checks that the argument text is not formatted a second
			// time.
			AppLogger.Warn(this, "before the window {0}", "{x}");
			Kit.UI(() => {
				LogWindow win = new LogWindow();
				win.Show();
				Log2List list = Kit.Ctl<Log2List>(win, "log2List");
				Kit.Until(() => list.GetLinesAsText().Contains("before the window {x}"));
				AppLogger.Error(this, new InvalidOperationException("boom"), "while open");
				// An error line carries both its message and the exception's message.
				Kit.Until(() => list.GetLinesAsText().Contains("while open") && list.GetLinesAsText().Contains("boom"));

				list.CopyLinesAsText();
				Assert.Contains("while open", GuiUtils.GetClipboardText());
				list.ClearLog();
				Assert.Equal("", list.GetLinesAsText());

				// a line a worker logs while the list takes in the last batch still shows
				ListBox lb = (ListBox)Kit.Field(list, "listCtl");
				// The handler removes itself first so it runs once. It logs from a worker thread
				// while the list is taking in a batch, and Join blocks the UI thread until that
				// Info returns, so Info must not wait on the UI thread or this would hang.
				EventHandler late = null;
				late = delegate {
					lb.SelectedIndexChanged -= late;
					var t = new System.Threading.Thread(() => list.Info(this, "from a worker"));
					t.Start();
					t.Join();
				};
				lb.SelectedIndexChanged += late;
				list.Info(this, "first");
				Kit.Until(() => list.GetLinesAsText().Contains("from a worker"), 3000);

				// Count is the number of lines held, also once the buffer is full
				list.Capacity = 10;
				for (int i = 0; i < 12; i++) list.Info(this, "line {0}", i);
				Kit.Until(() => list.GetLinesAsText().Contains("line 11"));
				Assert.Equal(10, list.Count);
				win.Close();
			});
		}

		[Fact]
		public void About_OpensWithTheProgramsAssemblies()
		{
			Kit.UI(() => {
				AboutDialog dlg = new AboutDialog();
				dlg.Show();
				DataGridView grid = Kit.Ctl<DataGridView>(dlg, "gridVersions");
				// The grid lists loaded assemblies by name in its first column, and the program's
				// own must be among them.
				Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == "Talritix.Onyx5.WinApp");
				dlg.Close();
			});
		}
	}
}
