/*
 * A Windows Forms tool window for the Onyx plugin host that scans a chosen folder, optionally with
 * its subfolders, and logs how many frames each ID3 tag holds. Typing in the folder box or picking
 * a folder with the dialog re-validates the path, and a valid path enables Start. Start copies the
 * folder and recursive choice into fields and runs a BackgroundWorker, which asks the processor
 * manager for a processor for each file and parses only files whose processor is named "ID3". All
 * messages go through the log sink, whose handler moves them to the UI thread and puts them at the
 * top of a list box that holds at most 200 lines.
 */
namespace Talritix.Onyx5.Tools.DummyTool
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Threading;
	using System.Windows.Forms;

	/// <summary>
	/// A tool window that does nothing at all, just to show how to write a window that Onyx can use.
	/// </summary>
	[Talritix.Onyx5.Export.ToolPlugin("Dummy Tool", "A dummy Onyx tool window", "&Dummy Tool")]
	public class DummyToolWindow : Onyx5.Export.ToolWindowBase 
	{
        /// <summary>
        /// Set only by ValidateFolder; SetControls and the folder dialog read it.
        /// </summary>
        private bool folderFound;
        /// <summary>
        /// Copied from the controls on the UI thread just before the worker starts, so the worker
        /// thread never reads the controls.
        /// </summary>
        private string folder;
        private bool recursive;
        private NTag.ProcessorManager manager;
        /// <summary>
        /// Created here and used from both threads; every message ends up in sink_TagLog.
        /// </summary>
        private NTag.LogSink sink;

        private System.Windows.Forms.TextBox textFolder;
        private System.Windows.Forms.Button btnFolder;
        private System.Windows.Forms.ErrorProvider errorCtl;
        private System.Windows.Forms.ToolTip tipCtl;
        private System.Windows.Forms.FolderBrowserDialog folderPickCtl;
        private System.Windows.Forms.Panel panelCtls;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panelMid;
        private System.Windows.Forms.Panel panelBtns;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.ListBox lbLog;
        private System.ComponentModel.BackgroundWorker worker;
        private System.Windows.Forms.CheckBox chkRecursive;
        /// <summary>
        /// Owns errorCtl and tipCtl, which are created with this container, so Dispose releases
        /// them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

	    public DummyToolWindow(NTag.ProcessorManager manager)
	    {
	        this.manager = manager;
	        sink = new NTag.LogSink();
            sink.OnLog += sink_TagLog;

	        InitializeComponent();
	    }

	    /// <summary>
        /// Invoked when window is loaded
        /// </summary>
        override protected void OnLoad(EventArgs e) 
        {
	        base.OnLoad(e);
            
            // The designer sets the initial folder text before it hooks TextChanged, so without
            // this call the initial path would never be validated.
            ValidateFolder();
            SetControls();
        }

        /// <summary>
        /// Invoked first time window is activated
        /// </summary>
        override protected void OnFirstActivate() 
        {
            // Puts the caret in the folder box so a path can be typed right away.
            textFolder.Focus();
        }

        //------------ implementation of Onyx tool interface ---------------

        /// <summary>
        /// Name of tool showed in plugin list
        /// </summary>
        override public string ToolName
        {
            get { return "Dummy Tool"; }
        }

        /// <summary>
        /// Tool description showed in plugin list
        /// </summary>
        override public string ToolDescription
        {
            get { return "A dummy tool for Onyx to check that the plugin system works"; }
        }

        /// <summary>
        /// Text used for menu item
        /// </summary>
        override public string ToolMenuText
        {
            // The ampersand marks D as the menu access key.
            get { return "&Dummy Tool"; }
        }

        /// <summary>
        /// Icon for tool menu and window title bar and taskbar
        /// </summary>
        override public System.Drawing.Icon ToolIcon
        {
            get { return System.Drawing.SystemIcons.Shield; }
        }


        #region ------ Code: UI handling ------

        /// <summary>
        /// User changed folder name
        /// </summary>
        private void textFolder_TextChanged(object sender, EventArgs e)
        {
            // Must run before SetControls, which reads the folderFound flag set here.
            ValidateFolder();
            SetControls();
        }

        /// <summary>
        /// User clicked the folder open button
        /// </summary>
        private void btnFolder_Click(object sender, EventArgs e)
        {
            // set initial folder in dialog
            if (folderFound)
                folderPickCtl.SelectedPath = textFolder.Text;

            // open dialog
            if (folderPickCtl.ShowDialog(this) == DialogResult.OK)
                textFolder.Text = folderPickCtl.SelectedPath;
        }

        /// <summary>
        /// User clicked the close button
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e) 
        {
	        Close();
        }

        /// <summary>
        /// User clicked the start/stop button
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            // The same button starts and stops the scan; CancelAsync only raises a flag that
            // worker_DoWork checks before each file.
            if (worker.IsBusy)
            {
                // cancel
                worker.CancelAsync();
            }
            else
            {
                // start worker thread
                folder = textFolder.Text;
                // Read once, so ticking the box during a scan does not affect that scan.
                recursive = chkRecursive.Checked;
                worker.RunWorkerAsync();
            }

            // IsBusy is already true right after RunWorkerAsync, so the button shows Stop at once;
            // after a cancel it stays Stop until worker_RunWorkerCompleted runs SetControls again.
            SetControls();
        }

        #endregion

        #region ------ Code: Folder validation ------

        /// <summary>
        /// Validate the folder name
        /// </summary>
        private void ValidateFolder()
        {
            // An empty box and a path that does not exist are handled the same way.
            if (string.IsNullOrEmpty(textFolder.Text) || !Directory.Exists(textFolder.Text))
            {
                errorCtl.SetError(textFolder, "Invalid folder");
                folderFound = false;
                textFolder.BackColor = Color.MistyRose;
            }
            else 
            {
                // An empty message removes the ErrorProvider icon.
                errorCtl.SetError(textFolder, string.Empty);
                folderFound = true;
                textFolder.BackColor = SystemColors.Window;
            }
        }

        #endregion

        #region ------ Code: UI ------

        /// <summary>
        /// Set state of controls
        /// </summary>
        private void SetControls()
        {
            // Start is enabled only when the typed folder exists; Stop stays enabled while busy.
            btnStart.Enabled = folderFound || worker.IsBusy;
            bool isBusy = worker.IsBusy;

            // Close is disabled while busy, so the window cannot be closed during a scan.
            btnClose.Enabled = !isBusy;
            btnStart.Text = isBusy ? "Stop" : "Start";
        }

        #endregion

        #region ------ Code: Worker thread ------

        /// <summary>
        /// Background worker thread
        /// </summary>
        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            sink.Info(this, "Scan started");

            // The full file list is gathered before the loop, so cancellation is not checked
            // during this step; if the folder has vanished since validation, the exception ends
            // DoWork and arrives as e.Error in worker_RunWorkerCompleted.
            DirectoryInfo d = new System.IO.DirectoryInfo(folder);
            
            // loop over files
            FileInfo[] files = d.GetFiles("*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            foreach (FileInfo file in files)
            {
                // Checked before each file, so after Stop at most the current file is finished.
                if (worker.CancellationPending)
                {
                    sink.Info(this, "Processing cancelled");
                    // Makes e.Cancelled true in worker_RunWorkerCompleted.
                    e.Cancel = true;
                    break;
                }

                // process the file
                ProcessFile(file);

                // wait a bit
                Thread.Sleep(150);
            }

            // Also logged after a cancel, because break leads here.
            sink.Info(this, "Scan ended");
        }

        /// <summary>
        /// Process a file
        /// </summary>
        private void ProcessFile(FileInfo file)
        {
            // find correct processor
            NTag.ITagProcessor processor = manager.GetProcessorForFile(file.FullName);

            // Files of unrecognized types are skipped without a log line.
            if (processor == null)
            {
                // cannot find processor because file type is not recognized
                return;
            }

            // An exact, case-sensitive comparison of the processor name.
            if (processor.Name != "ID3")
            {
                // only handle ID3 tags
                sink.Info(this, "Skip {0}", file.FullName);
                return;
            }

            // parse tag
            try
            {
                NTag.ParseResults results = processor.OpenParse(file.FullName, true);
                processor.Close();

                // {0,2} pads the count to two characters, so 7 frames prints as " 7" and the names
                // line up.
                sink.Info(this, "{0,2} frames in {1}", results.Tag.Frames.Count, file.FullName);
            }
            catch (Exception ex)
            {
                // A failure on one file is logged and the scan goes on with the next file.
                sink.Error(this, ex, "Failed to open file {0}", file.FullName);
            }
        }

        /// <summary>
        /// Worker thread is done
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // show results
            if (e.Error != null)
            {
                // Only exceptions that escape DoWork arrive here, such as a failure while listing
                // files, not per-file parse errors.
                sink.Error(this, "ERROR {0}: {1}", e.Error.GetType().Name, e.Error.Message);
            }
            else if (e.Cancelled)
            {
                sink.Warn(this, "WARN Processing was cancelled");
            }

            // Runs on the UI thread, so the buttons can be reset here to Start and an enabled
            // Close.
            SetControls();
        }

        #endregion

        #region ------ Code: Logging ------

        /// <summary>
        /// Handler for log events
        /// </summary>
        private void sink_TagLog(object sender, NTag.LogSinkEventArgs e)
        {
            // Log events come from the worker thread as well as the UI thread.
            if (lbLog.InvokeRequired)
            {
                // Invoke waits, so the worker blocks until the line is shown; the nested call runs
                // on the UI thread, where InvokeRequired is false.
                lbLog.Invoke((MethodInvoker)delegate
                                 {
                                     sink_TagLog(sender, e);
                                 });
                return;
            }

            // A single event can expand into several lines.
            NTag.LogItem[] items = NTag.LogSinkEventArgs.ExpandToLines(sender, e);
            foreach (NTag.LogItem item in items)
            {
                string line = string.Format("{0} {1} {2}", item.PrintTimeShort, item.PrintLevel, item.PrintMessage);
                // The newest line goes on top; after a 201st line is added, the bottom (oldest)
                // one is removed, so the list stays at 200.
                lbLog.Items.Insert(0, line);

                // limit list box size
                if (lbLog.Items.Count > 200)
                    lbLog.Items.RemoveAt(lbLog.Items.Count - 1);
            }
        }

        #endregion

        #region ------ Code: dispose and component designer ------

        /// <summary>
        /// Code from forms designer: Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child controls are disposed by the base class; only the container's components are
            // released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Code from forms designer: Required method for Designer support 
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.textFolder = new System.Windows.Forms.TextBox();
            this.btnFolder = new System.Windows.Forms.Button();
            this.errorCtl = new System.Windows.Forms.ErrorProvider(this.components);
            this.tipCtl = new System.Windows.Forms.ToolTip(this.components);
            this.folderPickCtl = new System.Windows.Forms.FolderBrowserDialog();
            this.panelCtls = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelBtns = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.panelMid = new System.Windows.Forms.Panel();
            this.lbLog = new System.Windows.Forms.ListBox();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.chkRecursive = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorCtl)).BeginInit();
            this.panelCtls.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelBtns.SuspendLayout();
            this.panelMid.SuspendLayout();
            this.SuspendLayout();
            // 
            // textFolder
            // 
            this.errorCtl.SetIconPadding(this.textFolder, 2);
            this.textFolder.Location = new System.Drawing.Point(30, 10);
            this.textFolder.Name = "textFolder";
            this.textFolder.Size = new System.Drawing.Size(285, 20);
            this.textFolder.TabIndex = 1;
            this.textFolder.Text = "D:\\shared\\music";
            this.tipCtl.SetToolTip(this.textFolder, "Enter the name of the folder to scan");
            this.textFolder.TextChanged += new System.EventHandler(this.textFolder_TextChanged);
            // 
            // btnFolder
            // 
            this.btnFolder.Location = new System.Drawing.Point(9, 9);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new System.Drawing.Size(20, 22);
            this.btnFolder.TabIndex = 0;
            this.tipCtl.SetToolTip(this.btnFolder, "Open a dialog to pick the folder to scan");
            this.btnFolder.UseVisualStyleBackColor = true;
            this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // errorCtl
            // 
            this.errorCtl.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorCtl.ContainerControl = this;
            // 
            // folderPickCtl
            // 
            this.folderPickCtl.Description = "Select folder to scan";
            this.folderPickCtl.ShowNewFolderButton = false;
            // 
            // panelCtls
            // 
            this.panelCtls.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelCtls.Controls.Add(this.chkRecursive);
            this.panelCtls.Controls.Add(this.textFolder);
            this.panelCtls.Controls.Add(this.btnFolder);
            this.panelCtls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCtls.Location = new System.Drawing.Point(3, 3);
            this.panelCtls.Name = "panelCtls";
            this.panelCtls.Size = new System.Drawing.Size(489, 74);
            this.panelCtls.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panelMid, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelBtns, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelCtls, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(495, 422);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panelBtns
            // 
            this.panelBtns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBtns.Controls.Add(this.btnClose);
            this.panelBtns.Controls.Add(this.btnStart);
            this.panelBtns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBtns.Location = new System.Drawing.Point(3, 375);
            this.panelBtns.Name = "panelBtns";
            this.panelBtns.Size = new System.Drawing.Size(489, 44);
            this.panelBtns.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(5, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 30);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(90, 6);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(80, 30);
            this.btnStart.TabIndex = 1;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // panelMid
            // 
            this.panelMid.Controls.Add(this.lbLog);
            this.panelMid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMid.Location = new System.Drawing.Point(3, 83);
            this.panelMid.Name = "panelMid";
            this.panelMid.Size = new System.Drawing.Size(489, 286);
            this.panelMid.TabIndex = 1;
            // 
            // lbLog
            // 
            this.lbLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbLog.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbLog.FormattingEnabled = true;
            this.lbLog.IntegralHeight = false;
            this.lbLog.ItemHeight = 11;
            this.lbLog.Location = new System.Drawing.Point(0, 0);
            this.lbLog.Name = "lbLog";
            this.lbLog.Size = new System.Drawing.Size(489, 286);
            this.lbLog.TabIndex = 0;
            // 
            // worker
            // 
            this.worker.WorkerSupportsCancellation = true;
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // chkRecursive
            // 
            this.chkRecursive.Location = new System.Drawing.Point(35, 40);
            this.chkRecursive.Name = "chkRecursive";
            this.chkRecursive.Size = new System.Drawing.Size(104, 20);
            this.chkRecursive.TabIndex = 2;
            this.chkRecursive.Text = "Recursive scan";
            this.chkRecursive.UseVisualStyleBackColor = true;
            // 
            // DummyToolWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 422);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DummyToolWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dummy Tool";
            ((System.ComponentModel.ISupportInitialize)(this.errorCtl)).EndInit();
            this.panelCtls.ResumeLayout(false);
            this.panelCtls.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelBtns.ResumeLayout(false);
            this.panelMid.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
