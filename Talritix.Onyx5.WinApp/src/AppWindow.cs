/*
 * Builds the main window in a fixed order: the shared data and settings come first, then the
 * processor manager, the designer controls, and the viewer and tool plug-ins found by scanning the
 * program folder. Viewers are created once, kept hidden and shown one at a time, with their menus
 * and buttons merged in while they are active. Tools are created fresh for each start and tracked
 * until they report closing. Menu items and buttons all raise one Command event, which is resolved
 * first to a DoCommand method, then to a viewer name, then to a tool name. Settings changes are
 * applied and saved in one handler, and OnFormClosed shuts everything down and saves the window
 * layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Talritix.NTag;
using Talritix.Onyx5.Export;
using Talritix.Onyx5.UICommon;

namespace Talritix.Onyx5.WinApp
{
    /// <summary>
    /// The main window. It starts the common data and the processor manager, hosts the viewer
    /// plug-ins, lists the tool plug-ins, and runs the program's commands. Commands come
    /// through the CommandProvider and are dispatched by name to DoCommand&lt;Name&gt;.
    /// </summary>
    public class AppWindow : BaseWindow
    {
        /// <summary>
        /// AddRecentFolder keeps at most this many entries, the newly opened folder included: ten
        /// in all.
        /// </summary>
        private const int MaxRecentFolders = 10;

        /// <summary>
        /// The folder of this assembly; plug-in files are searched for here and it is handed to the
        /// processor manager as its plug-in folder.
        /// </summary>
        private string programFolder;
        private string settingsFile;
        /// <summary>
        /// Set only when Manager.Startup throws. The window is still built so that OnShown can
        /// report the error and close; OnFormClosing skips the unsaved-changes question while it is
        /// set.
        /// </summary>
        private NTagException startupError;
        /// <summary>
        /// Sorted by ViewerSequence once loading is done; the first entry is the fallback viewer at
        /// startup.
        /// </summary>
        private List<IViewerControl> viewers = new List<IViewerControl>();
        /// <summary>
        /// The viewer on display, or null when there is none; ActivateViewer is the only place that
        /// sets it.
        /// </summary>
        private IViewerControl active;
        /// <summary>
        /// Maps the tool name from ToolPluginAttribute to the type created on each start; a later
        /// type with the same name replaces the earlier one in this map.
        /// </summary>
        private Dictionary<string, Type> tools = new Dictionary<string, Type>();
        /// <summary>
        /// Tools created and not yet closed; entries are added in StartTool and removed in
        /// Tool_ToolClosed.
        /// </summary>
        private List<IToolPlugin> openTools = new List<IToolPlugin>();
        /// <summary>
        /// The last successful scan result, shared with every viewer.
        /// </summary>
        private ScanResultSet result;
        /// <summary>
        /// Null while no log window is open; its FormClosed handler resets it to null, so
        /// DoCommandLog creates a new one the next time.
        /// </summary>
        private LogWindow logWindow;

        public AppWindow()
        {
            // The common data is touched first, so log buffering starts before anything logs.
            AppCommonData data = ComData;
            // Messages from the tag library go to the application log from here on; OnFormClosed
            // removes this handler.
            TagLogger.TagLog += new LogSinkEventHandler(AppLogger.Log);
            programFolder = Path.GetDirectoryName(typeof(AppWindow).Assembly.Location);

            data.AppConfig = new AppConfigSection();
            // Starting at index 1 skips the first element of GetCommandLineArgs, which is the
            // program itself.
            data.AppConfig.ParseCommandArguments(Environment.GetCommandLineArgs(), 1);
            data.UniqueInfo = new UniqueProductInfo(Application.CompanyName);
            data.Settings = new AppSettings();
            settingsFile = data.UniqueInfo.GetUniqueFile("onyx5.xml", true);
            data.Settings.Load(settingsFile);
            // Only raised in memory here; it reaches the file the next time the settings are
            // saved, at a settings broadcast or on close.
            data.Settings.RunCount++;

            data.Manager = new ProcessorManager(new ProcessorOptions { PluginFolder = programFolder });
            // Only NTagException is caught, so any other startup failure propagates out of the
            // constructor and no window is made.
            try
            {
                data.Manager.Startup();
            }
            catch (NTagException ex)
            {
                startupError = ex;
                AppLogger.Error(this, ex, "The processor manager failed to start");
            }

            // Must come before the steps below, because they use the controls created here:
            // panelViewers, toolMain, menuViewSep, menuTools and commander.
            InitializeComponent();
            Icon = data.ResMan.GetIcon("onyx5");
            Text = Application.ProductName;

            // The layout is restored before the window is shown, so the saved bounds take effect
            // when it first appears.
            RestoreWindowLayout();
            LoadViewers();
            LoadTools();

            // Hooked after the plug-ins have loaded, so settings broadcasts and popped log
            // messages during loading do not reach this window.
            data.OnPopLogMessage += new PopLogMessageEventHandler(ComData_OnPopLogMessage);
            data.OnSettingsChanged += new EventHandler(ComData_OnSettingsChanged);
            commander.ApplyResources(data.ResMan);
            // Called after the resources are applied, and it sets the button size and check marks
            // on every item that commander manages, viewer and tool items included.
            ApplySettings();

            // The viewer saved on the last close is found by name; if it is gone, the first viewer
            // in sequence is used, and with no viewers at all none is activated.
            IViewerControl last = viewers.Find(delegate(IViewerControl v) { return v.ViewerName == data.Settings.ViewerName; });
            ActivateViewer(last != null ? last : (viewers.Count > 0 ? viewers[0] : null));
            // Enables SaveAll only if some viewer already reports IsDirty.
            SetControls();
        }

        #region Startup

        //------------------------------------------------------------------
        private void RestoreWindowLayout()
        {
            AppSettings settings = ComData.Settings;
            // An empty rectangle means no layout has been saved, so the designer's default
            // position stays.
            if (!settings.WindowRect.IsEmpty)
            {
                // Manual start is needed for the saved location to be used; otherwise the form
                // places itself and keeps only the size.
                StartPosition = FormStartPosition.Manual;
                Bounds = settings.WindowRect;
            }
            // Maximizing after Bounds is set means that restoring the window brings back the saved
            // rectangle.
            if (settings.WindowMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }
        }

        //------------------------------------------------------------------
        private void LoadViewers()
        {
            foreach (Type t in FindPluginTypes("Talritix.Onyx5.Plugin.*.dll", typeof(IViewerControl), typeof(ViewerControlAttribute)))
            {
                // A viewer whose constructor throws is logged and left out, and the rest still
                // load.
                try
                {
                    // Needs a public parameterless constructor; one that needs arguments fails
                    // here and is logged.
                    viewers.Add((IViewerControl)Activator.CreateInstance(t));
                }
                catch (Exception ex)
                {
                    AppLogger.Error(this, ex, "The viewer {0} could not be created", t.FullName);
                }
            }

            // Ascending ViewerSequence decides toolbar and View menu order; List.Sort is not
            // stable, so viewers with equal sequence numbers may come out in either order.
            viewers.Sort(delegate(IViewerControl a, IViewerControl b) { return a.ViewerSequence.CompareTo(b.ViewerSequence); });

            foreach (IViewerControl v in viewers)
            {
                // Startup runs before the event handlers below are attached, so messages a viewer
                // sends during startup reach no one.
                v.Startup(ComData.Manager);
                v.OnViewerMessage += new ViewerMessageEventHandler(Viewer_OnViewerMessage);
                v.OnViewerChanged += new ViewerChangedEventHandler(Viewer_OnViewerChanged);
                v.OnSave += new SaveEventHandler(Viewer_OnSave);

                // Each viewer must be a Control, as ViewerBase is; otherwise this cast throws and
                // ends loading. It stays hidden until ActivateViewer shows it.
                Control ctl = (Control)v;
                ctl.Dock = DockStyle.Fill;
                ctl.Visible = false;
                panelViewers.Controls.Add(ctl);

                toolMain.Items.Add(v.ViewerButton);
                // Naming the button after the viewer makes its click reach commander_Command with
                // the viewer name, which activates it.
                commander.SetCommandName(v.ViewerButton, v.ViewerName);

                ToolStripMenuItem item = new ToolStripMenuItem(v.ViewerMenuText);
                item.ToolTipText = v.ViewerDescription;
                // Each item goes just above menuViewSep, so viewer items keep the sorted order and
                // sit above the fixed View items.
                menuView.DropDownItems.Insert(menuView.DropDownItems.IndexOf(menuViewSep), item);
                commander.SetCommandName(item, v.ViewerName);

                AppLogger.Info(this, "Viewer {0} loaded", v.ViewerName);
            }
        }

        //------------------------------------------------------------------
        private void LoadTools()
        {
            foreach (Type t in FindPluginTypes("Talritix.Onyx5.Tools.*.dll", typeof(IToolPlugin), typeof(ToolPluginAttribute)))
            {
                // The attribute is always present here, because FindPluginTypes returns only types
                // that carry it.
                ToolPluginAttribute attr = (ToolPluginAttribute)Attribute.GetCustomAttribute(t, typeof(ToolPluginAttribute));
                // Indexer assignment, so a duplicate name replaces the map entry instead of
                // throwing.
                tools[attr.Name] = t;

                ToolStripMenuItem item = new ToolStripMenuItem(attr.MenuText);
                item.ToolTipText = attr.Description;
                menuTools.DropDownItems.Add(item);
                commander.SetCommandName(item, attr.Name);

                AppLogger.Info(this, "Tool {0} found", attr.Name);
            }
            // The separator after the built-in Tools items shows only when at least one tool was
            // found.
            menuToolsSep.Visible = tools.Count > 0;
        }

        /// <summary>
        /// Public, concrete classes of the program folder's plug-in files that carry the
        /// marker attribute. A file that fails to load is logged and passed over.
        /// </summary>
        private List<Type> FindPluginTypes(string filePattern, Type contract, Type marker)
        {
            List<Type> found = new List<Type>();
            // Only files directly in the program folder that match the pattern are searched;
            // subfolders are not.
            foreach (FileInfo file in new DirectoryInfo(programFolder).GetFiles(filePattern))
            {
                try
                {
                    // A load failure, or a ReflectionTypeLoadException from GetTypes, drops the
                    // whole file, including any types in it that would have qualified.
                    Assembly assembly = Assembly.LoadFrom(file.FullName);
                    foreach (Type t in assembly.GetTypes())
                    {
                        // With inherit set to false the marker must be on the class itself, so a
                        // subclass of a marked plug-in class is not picked up unless it is marked
                        // too.
                        if (t.IsPublic && !t.IsAbstract && contract.IsAssignableFrom(t) && t.IsDefined(marker, false))
                        {
                            found.Add(t);
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppLogger.Error(this, ex, "The plug-in file {0} could not be loaded", file.Name);
                }
            }
            return found;
        }

        //------------------------------------------------------------------
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // A failed start is reported once the window is visible and then the window closes;
            // return skips reopening the last folder.
            if (startupError != null)
            {
                GuiUtils.Popup(this, 100, MessageBoxIcon.Error, startupError, "The tag processors could not be started");
                Close();
                return;
            }

            string[] recent = ComData.Settings.RecentFolders;
            // Reopens only when the option is on and the most recent folder still exists; a folder
            // that was removed is skipped without a message.
            if (ComData.Settings.ReopenStartup && recent != null && recent.Length > 0 && Directory.Exists(recent[0]))
            {
                OpenFolder(MakeOpenParameters(recent[0]));
            }
        }

        #endregion

        #region Closing

        //------------------------------------------------------------------
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // After a failed startup the question is skipped, so the window can close at once.
            if (startupError == null && viewers.Exists(delegate(IViewerControl v) { return v.IsDirty; }))
            {
                if (!GuiUtils.PopQuestion(this, MessageBoxDefaultButton.Button2, 100, "There are unsaved changes. Close and lose them?"))
                {
                    // Cancelling keeps the window open with every viewer's changes as they are.
                    e.Cancel = true;
                }
            }
        }

        //------------------------------------------------------------------
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            AppSettings settings = ComData.Settings;

            // A tool that raises ToolClosed when it closes, as ToolWindowBase does, is removed
            // from openTools by Tool_ToolClosed while this loop runs, so the loop iterates a copy.
            foreach (IToolPlugin tool in openTools.ToArray())
            {
                tool.Form.Close();
            }
            if (logWindow != null)
            {
                // Its FormClosed handler sets logWindow to null.
                logWindow.Close();
            }
            foreach (IViewerControl v in viewers)
            {
                // Viewers shut down before the manager they were given in Startup.
                v.Shutdown();
            }
            // After a failed startup the manager may not have started, and then it is not shut
            // down.
            if (ComData.Manager.Started)
            {
                ComData.Manager.Shutdown();
            }
            // Removing a new delegate works because delegates compare equal by target and method,
            // so the handler attached in the constructor is the one taken off.
            ComData.OnPopLogMessage -= new PopLogMessageEventHandler(ComData_OnPopLogMessage);
            ComData.OnSettingsChanged -= new EventHandler(ComData_OnSettingsChanged);
            TagLogger.TagLog -= new LogSinkEventHandler(AppLogger.Log);

            settings.WindowMaximized = WindowState == FormWindowState.Maximized;
            // When maximized or minimized, RestoreBounds holds the normal-state rectangle, so the
            // next start restores a sensible size instead of the full-screen bounds.
            settings.WindowRect = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            // Read back in the constructor to reactivate the same viewer; null means no viewer was
            // active.
            settings.ViewerName = active == null ? null : active.ViewerName;
            // Saved on every close, including after a failed startup.
            settings.Save(settingsFile);

            base.OnFormClosed(e);
        }

        #endregion

        #region Viewers

        //------------------------------------------------------------------
        private void ActivateViewer(IViewerControl v)
        {
            // Activating the viewer already shown does nothing, and passing null while none is
            // active does nothing either.
            if (v == active)
            {
                return;
            }

            if (active != null)
            {
                // The old viewer is deactivated and its menu and buttons are unmerged before it is
                // hidden, so the shared bars never hold items from two viewers.
                active.Deactivate();
                if (active.ViewerMenu != null)
                {
                    ToolStripManager.RevertMerge(menuMain, active.ViewerMenu);
                }
                if (active.ViewerButtons != null)
                {
                    ToolStripManager.RevertMerge(toolMain, active.ViewerButtons);
                }
                ((Control)active).Visible = false;
                commander.SetChecked(active.ViewerName, false);
            }

            active = v;

            if (active != null)
            {
                if (active.ViewerMenu != null)
                {
                    // The viewer's items are merged into the main menu and toolbar only while it
                    // is active; the branch above reverts this.
                    ToolStripManager.Merge(active.ViewerMenu, menuMain);
                }
                if (active.ViewerButtons != null)
                {
                    ToolStripManager.Merge(active.ViewerButtons, toolMain);
                }
                ((Control)active).Visible = true;
                commander.SetChecked(active.ViewerName, true);
                // Activate runs after the control is visible; ViewerBase passes on a count that
                // rises with each activation.
                active.Activate();
                // The status bar shows the last message this viewer sent, even one it sent while
                // it was hidden.
                statusViewer.Text = active.ViewerMessage;
                AppLogger.Trace(this, "Viewer {0} activated", active.ViewerName);
            }
        }

        //------------------------------------------------------------------
        private void Viewer_OnViewerMessage(object sender, ViewerMessageEventArgs e)
        {
            // Messages from hidden viewers do not reach the status bar; they show up on activation
            // through ViewerMessage.
            if (sender == active)
            {
                statusViewer.Text = e.Message;
            }
        }

        //------------------------------------------------------------------
        private void Viewer_OnViewerChanged(object sender, ViewerChangedEventArgs e)
        {
            // Any viewer's change updates the status text and the SaveAll state, whether or not it
            // is active.
            statusMessage.Text = e.Reason;
            SetControls();
        }

        //------------------------------------------------------------------
        private void Viewer_OnSave(object sender, SaveEventArgs e)
        {
            statusMessage.Text = string.Format("Saving {0}", e.Filename);
            AppLogger.Info(this, "Saving {0}", e.Filename);
            // Repaints the status bar at once, so the text is visible while the save runs on this
            // thread.
            statusMain.Refresh();
        }

        //------------------------------------------------------------------
        private void menuMain_MenuActivate(object sender, EventArgs e)
        {
            if (active != null)
            {
                // The active viewer updates its merged menu items each time the menu bar is
                // opened.
                active.SetMenuStates();
            }
        }

        #endregion

        #region Commands

        //------------------------------------------------------------------
        private void commander_Command(object sender, CommandEventArgs e)
        {
            // Commands are dispatched by name, so command "Open" runs DoCommandOpen; the
            // remaining names are those of the viewers and the tools.
            MethodInfo mi = GetType().GetMethod("DoCommand" + e.CommandName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A DoCommand method wins over a viewer or tool with the same name; for example, a
            // viewer named Log could never be activated through this handler.
            if (mi != null)
            {
                // Reflection wraps any exception the command throws in a
                // TargetInvocationException.
                mi.Invoke(this, new object[] { sender, e });
                return;
            }

            IViewerControl v = viewers.Find(delegate(IViewerControl x) { return x.ViewerName == e.CommandName; });
            if (v != null)
            {
                ActivateViewer(v);
                return;
            }

            // A name that matches nothing is passed over without a message.
            if (tools.ContainsKey(e.CommandName))
            {
                StartTool(tools[e.CommandName]);
            }
        }

        //------------------------------------------------------------------
        private void DoCommandOpen(object sender, CommandEventArgs e)
        {
            // With no recent folder this is null and the dialog opens at its default.
            dlgFolder.SelectedPath = LastFolder();
            if (dlgFolder.ShowDialog(this) == DialogResult.OK)
            {
                OpenFolder(MakeOpenParameters(dlgFolder.SelectedPath));
            }
        }

        //------------------------------------------------------------------
        private void DoCommandOpenAdvanced(object sender, CommandEventArgs e)
        {
            OpenParameters openParams = MakeOpenParameters(LastFolder());
            OpenAdvancedDialog dlg = new OpenAdvancedDialog(openParams);
            // OpenFolder runs only after the dialog returns OK, and the settings change below only
            // when the open also succeeded.
            if (dlg.ShowDialog(this) == DialogResult.OK && OpenFolder(openParams))
            {
                // Only the patterns and their matching are kept, once the open succeeded; the rest
                // holds for this open.
                ComData.Settings.OpenPatterns = openParams.Patterns;
                ComData.Settings.Matching = openParams.Matching;
                // The broadcast reaches ComData_OnSettingsChanged, which applies and saves the
                // settings.
                ComData.BroadcastSettingsChanged();
            }
        }

        //------------------------------------------------------------------
        private void DoCommandSaveAll(object sender, CommandEventArgs e)
        {
            foreach (IViewerControl v in viewers)
            {
                if (v.IsDirty)
                {
                    // Only dirty viewers are asked to save, and the result of SaveAll is not
                    // checked.
                    v.SaveAll();
                }
            }
            // SaveAll stays enabled if a viewer is still dirty after saving.
            SetControls();
        }

        //------------------------------------------------------------------
        private void DoCommandProcSettings(object sender, CommandEventArgs e)
        {
            new ProcessorSettingsDialog(ComData.Manager).ShowDialog(this);
        }

        //------------------------------------------------------------------
        private void DoCommandOptions(object sender, CommandEventArgs e)
        {
            // The dialog edits a copy; the settings take it over only when the dialog saves.
            AppSettings copy = (AppSettings)ComData.Settings.Clone();
            SettingsDialog dlg = new SettingsDialog(copy, ComData.ResMan.GetIcon("options"), "Onyx5 Options");
            dlg.OnSaveSettings += delegate(object s, EventArgs a)
            {
                // OnSaveSettings fires for each Apply as well as for OK, so the copy can be taken
                // over and saved several times from one dialog.
                ComData.Settings.DeClone(copy);
                ComData.BroadcastSettingsChanged();
            };
            dlg.ShowDialog(this);
        }

        //------------------------------------------------------------------
        private void DoCommandLog(object sender, CommandEventArgs e)
        {
            if (logWindow == null)
            {
                logWindow = new LogWindow();
                // Resetting the field on close lets the next Log command create a new window.
                logWindow.FormClosed += delegate(object s, FormClosedEventArgs a) { logWindow = null; };
                // Shown modeless and owned by this window, so it stays above it and is minimized
                // with it.
                logWindow.Show(this);
            }
            else
            {
                logWindow.Activate();
            }
        }

        //------------------------------------------------------------------
        private void DoCommandToolbar(object sender, CommandEventArgs e)
        {
            // The flag is flipped and the broadcast applies and saves it; the check mark is set in
            // ApplySettings.
            ComData.Settings.ShowToolbar = !ComData.Settings.ShowToolbar;
            ComData.BroadcastSettingsChanged();
        }

        //------------------------------------------------------------------
        private void DoCommandStatusbar(object sender, CommandEventArgs e)
        {
            ComData.Settings.ShowStatusbar = !ComData.Settings.ShowStatusbar;
            ComData.BroadcastSettingsChanged();
        }

        //------------------------------------------------------------------
        private void DoCommandLargeIcons(object sender, CommandEventArgs e)
        {
            ComData.Settings.LargeIcons = !ComData.Settings.LargeIcons;
            ComData.BroadcastSettingsChanged();
        }

        //------------------------------------------------------------------
        private void DoCommandAbout(object sender, CommandEventArgs e)
        {
            new AboutDialog().ShowDialog(this);
        }

        //------------------------------------------------------------------
        private void DoCommandExit(object sender, CommandEventArgs e)
        {
            Close();
        }

        #endregion

        #region Open

        //------------------------------------------------------------------
        private OpenParameters MakeOpenParameters(string folder)
        {
            AppSettings settings = ComData.Settings;
            // Every open starts from the stored settings; the advanced command lets the dialog
            // change this object before the open.
            OpenParameters openParams = new OpenParameters(folder);
            openParams.Recursive = settings.RecursiveOpen;
            openParams.IgnoreErrors = settings.IgnoreOpenErrors;
            openParams.MaximumFiles = settings.MaximumFiles;
            openParams.Patterns = settings.OpenPatterns;
            openParams.Matching = settings.Matching;
            return openParams;
        }

        //------------------------------------------------------------------
        private string LastFolder()
        {
            string[] recent = ComData.Settings.RecentFolders;
            // The first entry is the newest, as AddRecentFolder puts the folder just opened at the
            // front.
            return recent != null && recent.Length > 0 ? recent[0] : null;
        }

        //------------------------------------------------------------------
        private bool OpenFolder(OpenParameters openParams)
        {
            OpenDialog dlg = new OpenDialog(ComData.Manager, openParams);
            // A cancelled or failed open leaves result, the viewers and the recent list as they
            // were, and returns false.
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return false;
            }

            result = dlg.Result;
            // Every viewer gets the result, not only the active one, so switching viewers later
            // shows the same files.
            foreach (IViewerControl v in viewers)
            {
                v.DisplayScanResults(result);
            }

            // The new list is kept in memory only; it is written when the settings are next saved.
            AddRecentFolder(openParams.FolderName);
            Text = string.Format("{0} - {1}", Application.ProductName, openParams.FolderName);
            statusMessage.Text = string.Format("{0} files opened from {1}", result.Count, openParams.FolderName);
            SetControls();
            return true;
        }

        //------------------------------------------------------------------
        private void AddRecentFolder(string folder)
        {
            List<string> recent = new List<string>();
            recent.Add(folder);
            if (ComData.Settings.RecentFolders != null)
            {
                foreach (string f in ComData.Settings.RecentFolders)
                {
                    // The comparison ignores case, so an older entry for the same folder is
                    // dropped; for example, with [C:\A, C:\B] opening c:\b gives [c:\b, C:\A].
                    if (recent.Count < MaxRecentFolders && string.Compare(f, folder, true) != 0)
                    {
                        recent.Add(f);
                    }
                }
            }
            ComData.Settings.RecentFolders = recent.ToArray();
        }

        #endregion

        #region Tools

        //------------------------------------------------------------------
        private void StartTool(Type type)
        {
            IToolPlugin tool;
            try
            {
                // The tool type needs a public constructor that takes the ProcessorManager; a
                // missing constructor or one that throws is logged and reported, and the tool is
                // not started.
                tool = (IToolPlugin)Activator.CreateInstance(type, ComData.Manager);
            }
            catch (Exception ex)
            {
                AppLogger.Error(this, ex, "The tool {0} could not be created", type.FullName);
                GuiUtils.Popup(this, 100, MessageBoxIcon.Error, ex, "The tool {0} could not be started", type.Name);
                return;
            }

            // The handlers are attached before the window is shown, so a modal tool's events
            // arrive while ShowDialog is still blocking below.
            tool.ToolClosed += new EventHandler(Tool_ToolClosed);
            tool.StartLongProcess += new EventHandler(Tool_StartLongProcess);
            tool.EndLongProcess += new EventHandler(Tool_EndLongProcess);
            openTools.Add(tool);
            AppLogger.Info(this, "Tool {0} started", tool.ToolName);

            if (tool.ModalWindow)
            {
                // Blocks until the modal tool closes; a modeless tool returns at once and stays in
                // openTools until ToolClosed.
                tool.Form.ShowDialog(this);
            }
            else
            {
                tool.Form.Show(this);
            }
        }

        //------------------------------------------------------------------
        private void Tool_ToolClosed(object sender, EventArgs e)
        {
            IToolPlugin tool = (IToolPlugin)sender;
            // Called from the tool's own close, so the tool leaves openTools before OnFormClosed
            // could close it a second time.
            openTools.Remove(tool);
            AppLogger.Info(this, "Tool {0} closed", tool.ToolName);
        }

        //------------------------------------------------------------------
        private void Tool_StartLongProcess(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            commander.SetEnabled("Open", false);
            commander.SetEnabled("OpenAdvanced", false);
            // Open, OpenAdvanced and SaveAll stay disabled until the tool raises EndLongProcess.
            commander.SetEnabled("SaveAll", false);
        }

        //------------------------------------------------------------------
        private void Tool_EndLongProcess(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
            commander.SetEnabled("Open", true);
            commander.SetEnabled("OpenAdvanced", true);
            // SaveAll is not simply turned back on; SetControls enables it only if some viewer is
            // dirty.
            SetControls();
        }

        #endregion

        #region Settings and messages

        //------------------------------------------------------------------
        private void ApplySettings()
        {
            AppSettings settings = ComData.Settings;
            toolMain.Visible = settings.ShowToolbar;
            statusMain.Visible = settings.ShowStatusbar;
            // Large icons are 32 pixels and small ones 16; the buttons use Medium or Small to
            // match.
            toolMain.ImageScalingSize = settings.LargeIcons ? new Size(32, 32) : new Size(16, 16);
            // Mono sizes a toolbar by its own height, not by its items, so the height follows the
            // icons.
            toolMain.Height = toolMain.ImageScalingSize.Height + 9;
            commander.SetButtonSize(settings.LargeIcons ? ToolButtonSize.Medium : ToolButtonSize.Small);
            commander.SetChecked("Toolbar", settings.ShowToolbar);
            commander.SetChecked("Statusbar", settings.ShowStatusbar);
            commander.SetChecked("LargeIcons", settings.LargeIcons);
            // An open log window applies the same settings; a closed one reads them when it is
            // created.
            if (logWindow != null)
            {
                logWindow.ApplySettings();
            }
        }

        //------------------------------------------------------------------
        private void ComData_OnSettingsChanged(object sender, EventArgs e)
        {
            ApplySettings();
            // Each broadcast writes the settings file, so toggles and options survive a crash as
            // well as a normal close.
            ComData.Settings.Save(settingsFile);
        }

        //------------------------------------------------------------------
        private void ComData_OnPopLogMessage(object sender, PopLogMessageEventArgs e)
        {
            statusMessage.Text = e.Message;
            // The popped message is written to the application log as well as shown in the status
            // bar.
            AppLogger.Log(sender, new LogSinkEventArgs(e.Message, e.Ex, e.Level));
            if (e.Level == LogLevel.Error || e.Level == LogLevel.Exception || e.Level == LogLevel.Fatal)
            {
                // The message is already formatted, so it goes in as an argument.
                GuiUtils.Popup(this, 100, MessageBoxIcon.Error, e.Ex, "{0}", e.Message);
            }
        }

        //------------------------------------------------------------------
        private void SetControls()
        {
            // The single rule for SaveAll: enabled only while at least one viewer reports IsDirty.
            commander.SetEnabled("SaveAll", viewers.Exists(delegate(IViewerControl v) { return v.IsDirty; }));
        }

        #endregion

        #region Designer

        private IContainer components;
        private CommandProvider commander;
        private MenuStrip menuMain;
        private ToolStripMenuItem menuFile;
        private ToolStripMenuItem menuFileOpen;
        private ToolStripMenuItem menuFileOpenAdvanced;
        private ToolStripMenuItem menuFileSaveAll;
        private ToolStripSeparator menuFileSep;
        private ToolStripMenuItem menuFileExit;
        private ToolStripMenuItem menuView;
        private ToolStripSeparator menuViewSep;
        private ToolStripMenuItem menuViewLog;
        private ToolStripMenuItem menuViewToolbar;
        private ToolStripMenuItem menuViewStatusbar;
        private ToolStripMenuItem menuViewLargeIcons;
        private ToolStripMenuItem menuTools;
        private ToolStripMenuItem menuToolsProcSettings;
        private ToolStripMenuItem menuToolsOptions;
        private ToolStripSeparator menuToolsSep;
        private ToolStripMenuItem menuHelp;
        private ToolStripMenuItem menuHelpAbout;
        private ToolStrip toolMain;
        private SizableToolButton toolBtnOpen;
        private SizableToolButton toolBtnOpenAdvanced;
        private SizableToolButton toolBtnSaveAll;
        private ToolStripSeparator toolSep;
        private StatusStrip statusMain;
        private ToolStripStatusLabel statusMessage;
        private ToolStripStatusLabel statusViewer;
        private Panel panelViewers;
        private FolderBrowserDialog dlgFolder;

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's components along with the form; the viewer controls are
            // children of panelViewers and are disposed with it by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Menu items and toolbar buttons that share a command name, such as Open, reach the same
        /// DoCommand method. menuViewSep is placed first in View and menuToolsSep last in Tools,
        /// which is where LoadViewers and LoadTools put the plug-in items.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.commander = new CommandProvider();
            this.menuMain = new MenuStrip();
            this.menuFile = new ToolStripMenuItem();
            this.menuFileOpen = new ToolStripMenuItem();
            this.menuFileOpenAdvanced = new ToolStripMenuItem();
            this.menuFileSaveAll = new ToolStripMenuItem();
            this.menuFileSep = new ToolStripSeparator();
            this.menuFileExit = new ToolStripMenuItem();
            this.menuView = new ToolStripMenuItem();
            this.menuViewSep = new ToolStripSeparator();
            this.menuViewLog = new ToolStripMenuItem();
            this.menuViewToolbar = new ToolStripMenuItem();
            this.menuViewStatusbar = new ToolStripMenuItem();
            this.menuViewLargeIcons = new ToolStripMenuItem();
            this.menuTools = new ToolStripMenuItem();
            this.menuToolsProcSettings = new ToolStripMenuItem();
            this.menuToolsOptions = new ToolStripMenuItem();
            this.menuToolsSep = new ToolStripSeparator();
            this.menuHelp = new ToolStripMenuItem();
            this.menuHelpAbout = new ToolStripMenuItem();
            this.toolMain = new ToolStrip();
            this.toolBtnOpen = new SizableToolButton();
            this.toolBtnOpenAdvanced = new SizableToolButton();
            this.toolBtnSaveAll = new SizableToolButton();
            this.toolSep = new ToolStripSeparator();
            this.statusMain = new StatusStrip();
            this.statusMessage = new ToolStripStatusLabel();
            this.statusViewer = new ToolStripStatusLabel();
            this.panelViewers = new Panel();
            this.dlgFolder = new FolderBrowserDialog();
            this.menuMain.SuspendLayout();
            this.toolMain.SuspendLayout();
            this.statusMain.SuspendLayout();
            this.SuspendLayout();
            //
            // commander
            //
            this.commander.Command += new CommandEventHandler(this.commander_Command);
            //
            // menuMain
            //
            this.menuMain.Items.AddRange(new ToolStripItem[] { this.menuFile, this.menuView, this.menuTools, this.menuHelp });
            this.menuMain.Name = "menuMain";
            this.menuMain.MenuActivate += new EventHandler(this.menuMain_MenuActivate);
            //
            // menuFile
            //
            this.menuFile.DropDownItems.AddRange(new ToolStripItem[] { this.menuFileOpen, this.menuFileOpenAdvanced, this.menuFileSaveAll, this.menuFileSep, this.menuFileExit });
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "&File";
            this.commander.SetCommandName(this.menuFileOpen, "Open");
            this.commander.SetTextKey(this.menuFileOpen, "menuTextOpen");
            this.commander.SetMenuIconKey(this.menuFileOpen, "folder_open");
            this.menuFileOpen.Name = "menuFileOpen";
            this.menuFileOpen.ShortcutKeys = Keys.Control | Keys.O;
            this.menuFileOpen.Text = "menuTextOpen";
            this.commander.SetCommandName(this.menuFileOpenAdvanced, "OpenAdvanced");
            this.commander.SetTextKey(this.menuFileOpenAdvanced, "menuTextOpenAdvanced");
            this.commander.SetMenuIconKey(this.menuFileOpenAdvanced, "folder_openex");
            this.menuFileOpenAdvanced.Name = "menuFileOpenAdvanced";
            this.menuFileOpenAdvanced.Text = "menuTextOpenAdvanced";
            this.commander.SetCommandName(this.menuFileSaveAll, "SaveAll");
            this.commander.SetTextKey(this.menuFileSaveAll, "menuTextSaveAll");
            this.commander.SetMenuIconKey(this.menuFileSaveAll, "saveall");
            this.menuFileSaveAll.Name = "menuFileSaveAll";
            this.menuFileSaveAll.ShortcutKeys = Keys.Control | Keys.S;
            this.menuFileSaveAll.Text = "menuTextSaveAll";
            this.commander.SetCommandName(this.menuFileExit, "Exit");
            this.commander.SetTextKey(this.menuFileExit, "menuTextExit");
            this.menuFileExit.Name = "menuFileExit";
            this.menuFileExit.Text = "menuTextExit";
            //
            // menuView
            //
            this.menuView.DropDownItems.AddRange(new ToolStripItem[] { this.menuViewSep, this.menuViewLog, this.menuViewToolbar, this.menuViewStatusbar, this.menuViewLargeIcons });
            this.menuView.Name = "menuView";
            this.menuView.Text = "&View";
            this.commander.SetCommandName(this.menuViewLog, "Log");
            this.commander.SetTextKey(this.menuViewLog, "menuTextLog");
            this.commander.SetMenuIconKey(this.menuViewLog, "log");
            this.menuViewLog.Name = "menuViewLog";
            this.menuViewLog.Text = "menuTextLog";
            this.commander.SetCommandName(this.menuViewToolbar, "Toolbar");
            this.commander.SetTextKey(this.menuViewToolbar, "menuTextToolbar");
            this.menuViewToolbar.Name = "menuViewToolbar";
            this.menuViewToolbar.Text = "menuTextToolbar";
            this.commander.SetCommandName(this.menuViewStatusbar, "Statusbar");
            this.commander.SetTextKey(this.menuViewStatusbar, "menuTextStatusbar");
            this.menuViewStatusbar.Name = "menuViewStatusbar";
            this.menuViewStatusbar.Text = "menuTextStatusbar";
            this.commander.SetCommandName(this.menuViewLargeIcons, "LargeIcons");
            this.commander.SetTextKey(this.menuViewLargeIcons, "menuTextLargeIcons");
            this.menuViewLargeIcons.Name = "menuViewLargeIcons";
            this.menuViewLargeIcons.Text = "menuTextLargeIcons";
            //
            // menuTools
            //
            this.menuTools.DropDownItems.AddRange(new ToolStripItem[] { this.menuToolsProcSettings, this.menuToolsOptions, this.menuToolsSep });
            this.menuTools.Name = "menuTools";
            this.menuTools.Text = "&Tools";
            this.commander.SetCommandName(this.menuToolsProcSettings, "ProcSettings");
            this.commander.SetTextKey(this.menuToolsProcSettings, "menuTextProcSettings");
            this.commander.SetMenuIconKey(this.menuToolsProcSettings, "procsets");
            this.menuToolsProcSettings.Name = "menuToolsProcSettings";
            this.menuToolsProcSettings.Text = "menuTextProcSettings";
            this.commander.SetCommandName(this.menuToolsOptions, "Options");
            this.commander.SetTextKey(this.menuToolsOptions, "menuTextOptions");
            this.commander.SetMenuIconKey(this.menuToolsOptions, "options");
            this.menuToolsOptions.Name = "menuToolsOptions";
            this.menuToolsOptions.Text = "menuTextOptions";
            //
            // menuHelp
            //
            this.menuHelp.DropDownItems.AddRange(new ToolStripItem[] { this.menuHelpAbout });
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Text = "&Help";
            this.commander.SetCommandName(this.menuHelpAbout, "About");
            this.commander.SetTextKey(this.menuHelpAbout, "menuTextAbout");
            this.commander.SetMenuIconKey(this.menuHelpAbout, "onyx5");
            this.menuHelpAbout.Name = "menuHelpAbout";
            this.menuHelpAbout.Text = "menuTextAbout";
            //
            // toolMain
            //
            this.toolMain.Items.AddRange(new ToolStripItem[] { this.toolBtnOpen, this.toolBtnOpenAdvanced, this.toolBtnSaveAll, this.toolSep });
            this.toolMain.Name = "toolMain";
            this.commander.SetCommandName(this.toolBtnOpen, "Open");
            this.commander.SetButtonIconKey(this.toolBtnOpen, "folder_open");
            this.commander.SetButtonTipKey(this.toolBtnOpen, "tipOpen");
            this.toolBtnOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolBtnOpen.Name = "toolBtnOpen";
            this.commander.SetCommandName(this.toolBtnOpenAdvanced, "OpenAdvanced");
            this.commander.SetButtonIconKey(this.toolBtnOpenAdvanced, "folder_openex");
            this.commander.SetButtonTipKey(this.toolBtnOpenAdvanced, "tipOpenAdvanced");
            this.toolBtnOpenAdvanced.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolBtnOpenAdvanced.Name = "toolBtnOpenAdvanced";
            this.commander.SetCommandName(this.toolBtnSaveAll, "SaveAll");
            this.commander.SetButtonIconKey(this.toolBtnSaveAll, "saveall");
            this.commander.SetButtonTipKey(this.toolBtnSaveAll, "tipSaveAll");
            this.toolBtnSaveAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolBtnSaveAll.Name = "toolBtnSaveAll";
            //
            // statusMain
            //
            this.statusMain.Items.AddRange(new ToolStripItem[] { this.statusMessage, this.statusViewer });
            this.statusMain.Name = "statusMain";
            this.statusMessage.Name = "statusMessage";
            this.statusMessage.Spring = true;
            this.statusMessage.TextAlign = ContentAlignment.MiddleLeft;
            this.statusMessage.Text = "Ready";
            this.statusViewer.Name = "statusViewer";
            //
            // panelViewers
            //
            this.panelViewers.Dock = DockStyle.Fill;
            this.panelViewers.Name = "panelViewers";
            //
            // dlgFolder
            //
            this.dlgFolder.ShowNewFolderButton = false;
            //
            // AppWindow
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 560);
            this.Controls.Add(this.panelViewers);
            this.Controls.Add(this.statusMain);
            this.Controls.Add(this.toolMain);
            this.Controls.Add(this.menuMain);
            this.MainMenuStrip = this.menuMain;
            this.Name = "AppWindow";
            this.StartPosition = FormStartPosition.WindowsDefaultLocation;
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.toolMain.ResumeLayout(false);
            this.toolMain.PerformLayout();
            this.statusMain.ResumeLayout(false);
            this.statusMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
