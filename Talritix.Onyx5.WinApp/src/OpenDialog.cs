/*
 * Shows a small fixed-size dialog that scans a folder for open-set files on a BackgroundWorker and
 * reports the outcome through Result and DialogResult. OnLoad starts a 250 ms timer whose first
 * tick launches the worker, so the dialog is on screen before scanning begins. The scanner raises
 * events on the worker thread. scanner_ScanEvent turns them into progress that is either pushed to
 * the UI at once or stored in fields that a 75 ms UI timer shows. The single button cancels while
 * loading and closes otherwise, and the completion handler sets the dialog result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Talritix.NTag;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using Talritix.Onyx5.Export;
using Talritix.Onyx5.UICommon;
namespace Talritix.Onyx5.WinApp
{
    public class OpenDialog : BaseWindow
    {
        /// <summary>
        /// True from the worker's start until RunWorkerCompleted; it decides the button text and
        /// whether a click cancels the scan.
        /// </summary>
        private bool loading = false;
        private ProcessorManager manager;
        private OpenParameters openParams;
        private char[] separator;
        private LogSink sink;
        private OpenSetScanner scanner;
        /// <summary>
        /// Running byte count of scanned files, used for the "MB" figure; reset in StartLoading and
        /// added to on the worker thread.
        /// </summary>
        private Int64 subtotalBytes;
        /// <summary>
        /// Pending progress written by lazy SendProgress calls from the worker and shown by
        /// timerProgress_Tick; progActive marks that a value is waiting.
        /// </summary>
        private bool progActive;
        private int progPercent;
        private string progMessage2;
        private string progMessage3;
        /// <summary>
        /// Built by the worker and set back to null on error or cancel, so it is non-null only when
        /// DialogResult is OK.
        /// </summary>
        private ScanResultSet result;

        public OpenDialog(ProcessorManager manager, OpenParameters openParams) :
                base()
        {
            this.manager = manager;
            this.openParams = openParams;
            sink = new LogSink();
            sink.OnLog += new LogSinkEventHandler(sink_TagLog);
            InitializeComponent();

            //
            // Split the source string into substrings based on ";"
            //
            this.separator = ";".ToCharArray();

            picboxOpen.Image = ComData.ResMan.GetBitmap("SEARCH_00");
        }

        public ScanResultSet Result
        {
            get { return result; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.Icon = ComData.ResMan.GetIcon("onyx5");
            // Not lazy: this runs on the UI thread, so the labels and bar are updated directly.
            this.SendProgress(false, 0, String.Format("Tag file scanner Version {0}", Application.ProductVersion), "Ready to begin");
            // Deferring the scan to a timer lets the dialog finish showing before work starts.
            this.timerLoad.Start();
        }

        protected override void OnClosed(EventArgs e)
        {
            AppLogger.Trace(this, "OnClosed");
            base.OnClosed(e);
        }

        private void timerLoad_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the tick fire once, so RunWorkerAsync is not called again while
            // the worker is busy.
            this.timerLoad.Stop();
            this.StartLoading();
        }

        private void StartLoading()
        {
            AppLogger.Trace(this, "StartLoading");
            this.labelInfo1.Text = String.Format("Opening {0}", openParams.FolderName);

            //
            // Start the worker thread using backgroundworker
            //
            AppLogger.Info(this, "Starting the worker thread");
            this.subtotalBytes = 0;
            // The progress timer must run for the whole scan, or lazy updates from the worker
            // would never reach the screen; it is stopped in RunWorkerCompleted.
            this.timerProgress.Start();
            this.loadWorker.RunWorkerAsync();
            this.loading = true;
            this.SetControls();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel, which would close the dialog on
            // click; resetting to None keeps it open so the completion handler sets the result.
            this.DialogResult = DialogResult.None;
            if (this.loading)
            {
                AppLogger.Trace(this, "CancelAsync");
                // CancelAsync only raises CancellationPending; the scan stops when
                // scanner_ScanEvent sees it on a Traverse or ScanFile event.
                this.loadWorker.CancelAsync();
            }
            this.SetControls();
        }

        private void SetControls()
        {
            this.btnOpen.Text = this.loading ? "Cancel" : "Close";
        }

        #region backgroundWorker event handlers
        private void loadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //
            // This method executes on the worker thread
            //
            AppLogger.Trace(this, "@@ loadWorker_DoWork start");
            Thread.Sleep(150);

            //
            // Scan the folder for Openset files
            //
            this.result = new ScanResultSet();
            this.result.FolderName = this.openParams.FolderName;
            this.scanner = new OpenSetScanner(this.manager);
            this.scanner.ScanEvent += new ScanEventHandler(this.scanner_ScanEvent);
            this.scanner.IgnoreErrors = this.openParams.IgnoreErrors;
            // The file limit is the caller's value, or the global setting when the caller gave none.
            int maxFiles = this.openParams.MaximumFiles > 0 ? this.openParams.MaximumFiles : ComData.Settings.MaximumFiles;
            // The DoWorkEventArgs is passed to the scanner and comes back as Userdata on each
            // ScanEvent, letting the handler mark the work cancelled. A false return is treated as
            // cancellation, so the completion handler drops the result.
            if (!scanner.StartScan(this.openParams.FolderName, null, this.openParams.Recursive, maxFiles, e,
                                   this.openParams.Patterns, this.openParams.Matching))
            {
                e.Cancel = true;
                AppLogger.Trace(this, "@@ loadWorker_DoWork e.Cancel = true");
            }
            else
            {
                this.result.Scanset = this.scanner.OpenSet;
            }
            AppLogger.Trace(this, "@@ loadWorker_DoWork end");
        }
        void scanner_ScanEvent(object sender, ScanEventArgs e)
        {
            // Cast back from the user data given to StartScan in loadWorker_DoWork.
            DoWorkEventArgs workArgs = (DoWorkEventArgs)e.Userdata;
            switch (e.Type)
            {
                case ScanEventType.Start:
                    this.SendProgress(false, 0, "Counting files to scan, please wait ...",
                                      String.Format("Loading folder {0}", this.openParams.FolderName));
                    Thread.Sleep(150);
                    break;
                case ScanEventType.Traverse:
                    // Both flags are set: e.Cancel tells the scanner to stop, and workArgs.Cancel
                    // makes RunWorkerCompleted report Cancelled.
                    if (this.loadWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        workArgs.Cancel = true;
                    }
                    else
                        this.SendProgress(true, 0, "Counting files to scan, please wait ...",
                                          e.File.FullName);
                    break;
                case ScanEventType.ScanBegin:
                    break;
                case ScanEventType.ScanFile:
                    {
                        if (this.loadWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            workArgs.Cancel = true;
                        }
                        else
                        {
                            subtotalBytes += e.File.Length;
                            // Integer percentage with the multiply done first: file 3 of 12 gives
                            // 300 / 12 = 25, whereas 3 / 12 * 100 would give 0.
                            int pctg = (100 * e.FileSequence) / e.TotalFiles;
                            // Bytes become whole megabytes by integer division by 1048576, so
                            // 3,500,000 bytes shows as 03; the "00" format pads to two digits.
                            string msg1 = String.Format("Sequence {0}/{1} ({2,0:00}/{3,0:00} MB)",
                                                         e.FileSequence, e.TotalFiles,
                                                         subtotalBytes / 1048576, e.TotalBytes / 1048576);
                            this.SendProgress(true, pctg, msg1, e.File.FullName);
                        }
                    }
                    break;
                case ScanEventType.ScanRejection:
                    break;
                case ScanEventType.ScanComplete:
                    // Non-lazy, so the final message is marshalled to the UI thread at once
                    // instead of waiting for a timer tick.
                    this.SendProgress(false, 100, "scanning compelete",
                                      String.Format("File total count = {0}", e.TotalFiles));
                    Thread.Sleep(250);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// With lazy set, the values are only stored for timerProgress_Tick, so the worker never
        /// blocks. Otherwise the controls are updated, and a call from another thread reruns itself
        /// on the UI thread through a blocking Invoke.
        /// </summary>
        private void SendProgress(bool lazy, int percentage, string message1, string message2)
        {
            if (lazy)
            {
                this.progActive = true;
                this.progPercent = percentage;
                this.progMessage2 = message1;
                this.progMessage3 = message2;
            }
            else
            {
                if (this.labelInfo1.InvokeRequired)
                {
                    this.labelInfo1.Invoke
                        (
                        (MethodInvoker)delegate()
                        {
                            this.SendProgress(false, percentage, message1, message2);
                        }
                        );
                    return;
                }
                // Clearing the flag discards any older lazy update, so a later tick cannot
                // overwrite this message.
                this.progActive = false;
                // The bar keeps its default 0..100 range, matching the percentages computed in
                // scanner_ScanEvent.
                this.progressCtl.Value = percentage;
                this.labelInfo2.Text = message1;
                this.labelInfo3.Text = message2;
            }
        }

        private void timerProgress_Tick(object sender, EventArgs e)
        {
            if (this.progActive)
            {
                // Flushes the latest lazily stored progress on the UI thread; intermediate values
                // stored between ticks are skipped.
                this.SendProgress(false, this.progPercent, this.progMessage2, this.progMessage3);
            }
        }

        private void loadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Stopped first so that no tick repaints stale progress after the scan has ended.
            this.timerProgress.Stop();
            AppLogger.Trace(this, "loadWorker_RunWorkerCompleted");
            this.loading = false;
            this.SetControls();
            if (e.Error != null)
            {
                this.result = null;
                ComData.BroadcastPopLogMessage(LogLevel.Exception, e.Error, "Folder open processing failed");
                // Setting a non-None DialogResult closes the dialog when it is shown modally; the
                // caller then sees Abort and a null Result.
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Cancelled)
            {
                this.result = null;
                ComData.BroadcastPopLogMessage(LogLevel.Info, e.Error, "Folder open processing was cancelled");
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                AppLogger.Info(this, "Worker thread completed OK");
                this.DialogResult = DialogResult.OK;
                AppLogger.Trace(this, "Close()");
                // The parameters are attached only on success, so a caller reading Result after OK
                // gets both the scan set and the options that produced it.
                this.result.Parameters = this.openParams;
                this.Close();
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Forwards log entries from the LogSink created in the constructor to the application
        /// logger.
        /// </summary>
        private void sink_TagLog(object sender, LogSinkEventArgs e)
        {
            AppLogger.Log(sender, e);
        }

        #endregion

        #region Designer
        private IContainer components;
        private Label labelInfo1;
        private Label labelInfo3;
        private Label labelInfo2;
        private ProgressBar progressCtl;
        private Panel panelBack;
        private Button btnOpen;
        private System.Windows.Forms.Timer timerLoad;
        private PictureBox picboxOpen;
        private System.ComponentModel.BackgroundWorker loadWorker;
        private System.Windows.Forms.Timer timerProgress;

        /// <summary>
        /// Disposes the designer container, which owns both timers, before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelInfo1 = new Label();
            this.labelInfo3 = new Label();
            this.labelInfo2 = new Label();
            this.progressCtl = new ProgressBar();
            this.panelBack = new Panel();
            this.picboxOpen = new PictureBox();
            this.btnOpen = new Button();
            this.timerLoad = new System.Windows.Forms.Timer(this.components);
            this.loadWorker = new BackgroundWorker();
            this.timerProgress = new System.Windows.Forms.Timer(this.components);

            this.panelBack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picboxOpen)).BeginInit();
            this.SuspendLayout();

            // labelInfo1
            this.labelInfo1.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.labelInfo1.Location = new System.Drawing.Point(10, 10);
            this.labelInfo1.Name = "labelInfo1";
            this.labelInfo1.Size = new System.Drawing.Size(285, 20);
            this.labelInfo1.TabIndex = 0;
            this.labelInfo1.Text = "Opening {0}";

            // labelInfo3
            this.labelInfo3.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.labelInfo3.Location = new System.Drawing.Point(10, 60);
            this.labelInfo3.Name = "labelInfo3";
            this.labelInfo3.Size = new System.Drawing.Size(364, 50);
            this.labelInfo3.TabIndex = 2;
            this.labelInfo3.Text = "filename";

            // labelInfo2
            this.labelInfo2.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.labelInfo2.Location = new System.Drawing.Point(10, 35);
            this.labelInfo2.Name = "labelInfo2";
            this.labelInfo2.Size = new System.Drawing.Size(285, 20);
            this.labelInfo2.TabIndex = 1;
            this.labelInfo2.Text = "Sequence 0/0 (Total 0KB)";

            this.progressCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.progressCtl.Location = new System.Drawing.Point(10, 115);
            this.progressCtl.Name = "progressCtl";
            this.progressCtl.Size = new System.Drawing.Size(364, 25);
            this.progressCtl.Style = ProgressBarStyle.Continuous;
            this.progressCtl.TabIndex = 3;

            // panelBack
            this.panelBack.Controls.Add(this.picboxOpen);
            this.panelBack.Controls.Add(this.btnOpen);
            this.panelBack.Controls.Add(this.labelInfo1);
            this.panelBack.Controls.Add(this.progressCtl);
            this.panelBack.Controls.Add(this.labelInfo2);
            this.panelBack.Controls.Add(this.labelInfo3);
            this.panelBack.Dock = DockStyle.Fill;
            this.panelBack.Location = new System.Drawing.Point(0, 0);
            this.panelBack.Name = "panelBack";
            this.panelBack.Size = new System.Drawing.Size(382, 182);
            this.panelBack.TabIndex = 0;

            // picboxOpen
            this.picboxOpen.Location = new System.Drawing.Point(296, 6);
            this.picboxOpen.Name = "picboxOpen";
            this.picboxOpen.Size = new System.Drawing.Size(80, 50);
            this.picboxOpen.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picboxOpen.TabIndex = 5;
            this.picboxOpen.TabStop = false;

            this.btnOpen.Anchor = AnchorStyles.Bottom;
            this.btnOpen.DialogResult = DialogResult.Cancel;
            this.btnOpen.Location = new System.Drawing.Point(156, 148);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(70, 25);
            this.btnOpen.TabIndex = 4;
            this.btnOpen.Text = "Close";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new EventHandler(this.btnOpen_Click);

            // timerLoad
            this.timerLoad.Interval = 250;
            this.timerLoad.Tick += new EventHandler(this.timerLoad_Tick);

            // loadWorker
            this.loadWorker.WorkerSupportsCancellation = true;
            this.loadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadWorker_DoWork);
            this.loadWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadWorker_RunWorkerCompleted);

            // timerProgress
            this.timerProgress.Interval = 75;
            this.timerProgress.Tick += new EventHandler(this.timerProgress_Tick);

            // OpenDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnOpen;
            this.ClientSize = new System.Drawing.Size(382, 182);
            this.Controls.Add(this.panelBack);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Open Folder";

            this.panelBack.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picboxOpen)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
