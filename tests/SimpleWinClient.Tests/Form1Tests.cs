/*
 * Tests SimpleWinClient's Form1 through reflection on its private fields and handlers, with each
 * test in a fresh temp folder holding a sub folder. Modal runs an action while a timer closes
 * every modal window it shows, recording each as "Type:text" in dialogs, which tests then check.
 * The constructor makes the test binaries' folder current so Form1 finds its processors, and
 * Dispose restores it and deletes the temp folder. Every test ends with Close, which also removes
 * the form's TagLogger handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ID3.Tests;
using Talritix.NTag;
using Talritix.NTag.SimpleWinClient;
using Xunit;

namespace SimpleWinClient.Tests
{
    public class Form1Tests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// The braces here, in "Song {A}" and in "gone{0}", check that paths and tag text come
        /// through unchanged where they are shown.
        /// </summary>
        readonly string temp = Path.Combine(Path.GetTempPath(), "swc{" + Guid.NewGuid().ToString("N") + "}");
        readonly string oldCwd = Environment.CurrentDirectory;
        readonly List<string> dialogs = new List<string>();

        public Form1Tests()
        {
            Directory.CreateDirectory(Path.Combine(temp, "sub"));
            // Form1 looks for processors in the current folder, as when run from bin/
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(Form1Tests).Assembly.Location);
        }

        /// <summary>
        /// xUnit calls this after each test, deleting everything the test wrote.
        /// </summary>
        public void Dispose()
        {
            Environment.CurrentDirectory = oldCwd;
            Directory.Delete(temp, true);
        }

        /// <summary>
        /// Any reaches private members; a missing name makes GetField return null and this throws.
        /// </summary>
        static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);
        static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);

        // Runs an action that may show modal windows, recording and closing each one.
        void Modal(Action action, Form main)
        {
            // A Forms timer ticks on the UI message loop, including inside a modal dialog's loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // OpenForms is copied first because Close changes it during the loop.
                foreach (Form f in new ArrayList(Application.OpenForms))
                    if (f != main && f.Modal)
                    {
                        // Message boxes keep their text in msgbox_text when that field exists;
                        // other windows are recorded by title.
                        var text = f.GetType().GetField("msgbox_text", Any);
                        dialogs.Add(f.GetType().Name + ":" + (text != null ? text.GetValue(f) : f.Text));
                        f.Close();
                    }
            };
            timer.Start();
            // The timer stops in finally so it cannot close windows belonging to later steps.
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
        }

        // Form1 hooks the static TagLogger and never unhooks: one form per process in the program.
        static void Close(Form1 form)
        {
            form.Close();
            // A delegate built on the same form and method equals the one Form1 added, so -=
            // removes it and later log calls no longer reach a closed form.
            TagLogger.TagLog -= (LogSinkEventHandler)Delegate.CreateDelegate(typeof(LogSinkEventHandler), form, "sink_TagLog");
        }

        Form1 Open()
        {
            var form = new Form1();
            // Show runs inside Modal because startup itself may show a modal message.
            Modal(() => { form.Show(); Application.DoEvents(); }, form);
            return form;
        }

        static void WriteMp3(string path, string title)
        {
            // Each value goes into a Latin-1 text body, so the \0 characters separate the frames'
            // fields: COMM gets language eng, an empty description and three lines, TXXX and WXXX
            // a description and value, APIC a MIME type, picture type 3, an empty description and
            // the data.
            Mp3.Save(path, Mp3.Texts("TIT2", title, "TPE1", "Artist", "TALB", "Album", "TRCK", "3/12", "TMED", "CD",
                "COMM", "eng\0one\r\ntwo\nthree", "TXXX", "note\0user text", "WXXX", "home\0http://example.org/",
                "APIC", "image/png\0\u0003\0\u0089PNG"));
        }

        [Theory]
        [InlineData(true, 1000, 2)]
        [InlineData(false, 1000, 1)]
        [InlineData(true, 1, 1)]
        public void ScanFolderFillsGrid(bool recursive, int max, int rows)
        {
            WriteMp3(Path.Combine(temp, "a.mp3"), "Song {A}");
            WriteMp3(Path.Combine(temp, "sub", "b.mp3"), "Song {A}");
            var form = Open();
            try
            {
                Get<CheckBox>(form, "chkRecurse").Checked = recursive;
                Get<NumericUpDown>(form, "spinMaxFiles").Value = max;
                // Setting loadRoot directly skips the folder browser.
                typeof(Form1).GetField("loadRoot", Any).SetValue(form, temp);
                Modal(() => Call(form, "GenerateTagDataset"), form);
                Application.DoEvents();

                Assert.Empty(dialogs);
                var grid = Get<DataGridView>(form, "gridCtl");
                Assert.Equal(rows, grid.Rows.Count);
                Assert.Equal(temp, Get<StatusBarPanel>(form, "statpaneInfo").Text);
                Assert.Equal(rows + " Files", Get<StatusBarPanel>(form, "statpaneCount").Text);
                // Rows are numbered 1 to rows; they are sorted before comparing, as grid order is
                // not checked.
                Assert.Equal(Enumerable.Range(1, rows), grid.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells["colSeq"].Value).OrderBy(n => n));
                var cells = grid.Rows[0].Cells.Cast<DataGridViewCell>().ToDictionary(c => c.OwningColumn.Name, c => c.FormattedValue?.ToString());
                Assert.EndsWith(".mp3", cells["colFileName"]);
                Assert.Equal(NTagUtils.NStrFormatByteSize(new FileInfo(cells["colFileName"]).Length), cells["colSize"]);
                Assert.Equal("Song {A}", cells["colTitle"]);
                Assert.Equal("Artist", cells["colArtist"]);
                Assert.Equal("Album", cells["colAlbum"]);
                Assert.Equal("3/12", cells["colTrack"]);
                Assert.Equal("CD", cells["colMedia"]);
                Assert.Equal("http://example.org/", cells["colUserUrl"]);
                Assert.Equal("1", cells["colPicCount"]);
                // In the comment column "\r\n" shows as ¶ and a lone "\n" as •.
                Assert.Equal("one¶two•three", cells["colComment"]);
                Assert.Equal("user text", cells["colUserText"]);
            }
            finally { Close(form); }
        }

        [DllImport("libc")] static extern int chmod(string path, int mode);
        [DllImport("libc")] static extern int seteuid(int uid);

        [Fact]
        public void ScanOfMissingOrUnreadableFolderIsReported()
        {
            var form = Open();
            try
            {
                typeof(Form1).GetField("loadRoot", Any).SetValue(form, Path.Combine(temp, "gone{0}"));
                Modal(() => Call(form, "GenerateTagDataset"), form);
                Assert.Contains(dialogs, d => d.Contains("gone{0}") && d.Contains("not found"));
                Assert.Equal("Folder not found", Get<StatusBarPanel>(form, "statpaneInfo").Text);

                // a subfolder the user may not read (as root the scan runs as nobody, to whom it is closed)
                WriteMp3(Path.Combine(temp, "a.mp3"), "Song");
                // Mode 0 shuts the subfolder to anyone but root; 0x1ed is mode 755, restored
                // afterwards.
                chmod(Path.Combine(temp, "sub"), 0);
                typeof(Form1).GetField("loadRoot", Any).SetValue(form, temp);
                // seteuid succeeds only when running as root, so only then does the scan run as
                // uid 65534. The finally switches back to root before chmod, since the folder
                // belongs to the user who made it.
                bool asNobody = seteuid(65534) == 0;
                try { Modal(() => Call(form, "GenerateTagDataset"), form); }
                finally { if (asNobody) seteuid(0); chmod(Path.Combine(temp, "sub"), 0x1ed); }
                Assert.Contains(dialogs, d => d.Contains("Failed to scan folder") && d.Contains("UnauthorizedAccessException"));
                Assert.Equal("Scan failed", Get<StatusBarPanel>(form, "statpaneInfo").Text);
            }
            finally { Close(form); }
        }

        [Fact]
        public void NoProcessorFoundIsReportedAndCloses()
        {
            // An empty temp folder holds no processors, so startup shows exactly one message and
            // closes or hides the form.
            Environment.CurrentDirectory = temp;
            var form = Open();
            Application.DoEvents();
            Assert.Single(dialogs);
            Assert.True(form.IsDisposed || !form.Visible);
            Close(form);
        }

        [Fact]
        public void LogTabColoursClearsAndCopies()
        {
            var form = Open();
            try
            {
                var log = Get<ListView>(form, "lvLog");
                var menuClear = Get<ToolStripMenuItem>(form, "menuLogClear");
                var menuCopy = Get<ToolStripMenuItem>(form, "menuLogCopyText");
                log.Items.Clear();
                // The opening handler is called directly; with no log lines both menu items are
                // disabled.
                Call(form, "menuLog_Opened", null, EventArgs.Empty);
                Assert.False(menuClear.Enabled);
                Assert.False(menuCopy.Enabled);

                // every level the library sends gets a line
                TagLogger.Trace(this, "trace line");
                TagLogger.Info(this, "info line");
                TagLogger.Warn(this, "warn line");
                // Error goes straight to the form's sink, which formats "error {0}" into "error
                // line".
                Get<LogSink>(form, "sink").Error(this, "error {0}", "line");
                var error = log.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == "error line");
                Assert.Equal(Color.Yellow, error.ForeColor);
                Assert.Equal(Color.DarkRed, error.BackColor);
                Assert.Equal(Color.Red, log.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == "warn line").ForeColor);

                Call(form, "menuLog_Opened", null, EventArgs.Empty);
                Assert.True(menuClear.Enabled && menuCopy.Enabled);
                menuCopy.PerformClick();
                // Copied lines are tab-separated columns, with the message after a tab.
                Assert.Contains("\terror line", Clipboard.GetText());
                menuClear.PerformClick();
                Assert.Empty(log.Items);
            }
            finally { Close(form); }
        }

        [Fact]
        public void HelpAboutOpensAndExitCloses()
        {
            var form = Open();
            Modal(() => Get<ToolStripMenuItem>(form, "menuHelpAbout").PerformClick(), form);
            Assert.Equal(new[] { "AboutDialog:About NTag Demo" }, dialogs);
            Get<ToolStripMenuItem>(form, "menuFileExit").PerformClick();
            // Exit disposes the form; Close is still called afterwards to unhook the logger.
            Assert.True(form.IsDisposed);
            Close(form);
        }
    }
}
