/*
 * Drives the tool window the way a host would. The test reads the window's ToolPluginAttribute,
 * creates it through Activator with a started ProcessorManager, and then works its private
 * controls through reflection. Each test instance gets its own temp folder with a sub folder, plus
 * a manager that loads plug-ins from the test assembly's folder. Dispose shuts the manager down
 * before deleting the folder.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ID3.Tests;
using Talritix.NTag;
using Talritix.Onyx5.Export;
using Talritix.Onyx5.Tools.DummyTool;
using Xunit;

namespace DummyTool.Tests
{
    public class DummyToolWindowTests : IDisposable
    {
        readonly string temp = Path.Combine(Path.GetTempPath(), "dt" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Plug-ins load from the folder holding this test assembly, so the processors needed here
        /// must be copied beside it.
        /// </summary>
        readonly ProcessorManager manager = new ProcessorManager(new ProcessorOptions { PluginFolder = Path.GetDirectoryName(typeof(DummyToolWindowTests).Assembly.Location) });

        public DummyToolWindowTests()
        {
            Directory.CreateDirectory(Path.Combine(temp, "sub"));
            manager.Startup();
        }

        public void Dispose()
        {
            manager.Shutdown();
            Directory.Delete(temp, true);
        }

        /// <summary>
        /// Reads a private instance field by name. If the field is renamed, GetField returns null
        /// and the call throws.
        /// </summary>
        static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        [Theory]
        [InlineData(true, 2)]
        [InlineData(false, 1)]
        public void ToolScansFolderAndTellsHostItClosed(bool recursive, int found)
        {
            Mp3.Save(Path.Combine(temp, "a.mp3"), Mp3.Texts("TIT2", "Ab", "TPE1", "Cd"));
            // Both MP3s carry two text frames, one file in the top folder and one in sub. A
            // recursive scan reports 2 of them, a flat scan 1, and c.txt is never counted.
            Mp3.Save(Path.Combine(temp, "sub", "b.mp3"), Mp3.Texts("TIT2", "Ab", "TPE1", "Cd"));
            File.WriteAllText(Path.Combine(temp, "c.txt"), "not music");

            // created the way the host creates tools
            Type type = typeof(DummyToolWindow);
            var attr = (ToolPluginAttribute)type.GetCustomAttributes(typeof(ToolPluginAttribute), false).Single();
            Assert.Equal("&Dummy Tool", attr.MenuText);
            var tool = (IToolPlugin)Activator.CreateInstance(type, manager);
            bool closed = false;
            tool.ToolClosed += (s, e) => closed = true;
            tool.Form.Show();
            Application.DoEvents();

            var text = Get<TextBox>(tool, "textFolder");
            var start = Get<Button>(tool, "btnStart");
            // A missing folder disables Start and sets the error text on the box. A real folder
            // enables Start again.
            text.Text = Path.Combine(temp, "missing");
            Assert.False(start.Enabled);
            Assert.Equal("Invalid folder", Get<ErrorProvider>(tool, "errorCtl").GetError(text));

            text.Text = temp;
            Get<CheckBox>(tool, "chkRecursive").Checked = recursive;
            Assert.True(start.Enabled);
            start.PerformClick();
            var worker = Get<BackgroundWorker>(tool, "worker");
            // Pumps messages for at most 200 × 20 ms = 4 s, until the worker is idle and the
            // button label is back to "Start".
            for (int i = 0; i < 200 && (worker.IsBusy || start.Text != "Start"); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            string[] lines = Get<ListBox>(tool, "lbLog").Items.Cast<string>().ToArray();
            Assert.Equal(found, lines.Count(l => l.Contains(" 2 frames in ")));
            Assert.Contains(lines, l => l.EndsWith("Scan ended"));

            // Closing through the button must raise ToolClosed so the host learns the window is
            // gone.
            Get<Button>(tool, "btnClose").PerformClick();
            Assert.True(closed);
        }
    }
}
