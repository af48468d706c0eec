/*
 * Lets the user pick a folder, reads tag frames from each file in it through a processor manager,
 * and shows them one row per file in a grid bound to a ResultsDS table; log events from a local
 * sink and from TagLogger go into a list view capped at 500 rows. The scan button and the File
 * menu both run InnerScan, which sets loadRoot and then calls GenerateTagDataset. The manager is
 * created and started in OnLoad and shut down in OnClosed. The StringBuilder sb is reused by the
 * grid formatter and by the log copy command.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Talritix.NTag.SimpleWinClient
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            // The local sink and the static TagLogger both feed sink_TagLog, so library messages
            // and this form's own errors end up in the same log view.
            sink = new LogSink();
            sink.OnLog += new LogSinkEventHandler(sink_TagLog);
            TagLogger.TagLog += new LogSinkEventHandler(sink_TagLog);
            InitializeComponent();
            sb = new StringBuilder(1024);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Shrink the working area by 8% on each side and fill it
            System.Drawing.Rectangle wa = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            // The fraction is truncated to an int. For a 1920x1040 working area, dx = 153 and dy =
            // 83, and Inflate leaves a 1614x874 rectangle offset by (153, 83).
            int dx = (int)(wa.Width * 0.08);
            int dy = (int)(wa.Height * 0.08);
            wa.Inflate(-dx, -dy);
            this.Location = wa.Location;
            this.Size = wa.Size;

            // Initialise the manager class that can handle multiple file types
            manager = new ProcessorManager();
            try
            {
                manager.Startup();
            }
            catch (NTagException ex)
            {
                // On a failed startup the form closes and returns at once, so the processor
                // options, status panes and timer below are never set up.
                PopError(ex, "NTag Library Startup failed");
                Close();
                return;
            }
            ITagProcessor proc = manager.GetProcessor("ID3");
            // Options are set by string name on the processor registered as "ID3".
            proc.Options.SetOption("LogParsing", true);
            proc.Options.SetOption("LogUpdate", true);
            proc.Options.SetOption("RecogniseTagExtension", true);

            // Can't seem to reset this from the gridview designer
            colComment.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colUserText.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

            // Use a timer to update the time in the status bar
            ShowTime();
            ShowCount();
            timerMain.Start();

            // Set/repair any controls after all state is set
            SetControls();
        }
        
        protected override void OnClosed(EventArgs e)
        {
            // Shut down the NTag manager
            manager.Shutdown();
            base.OnClosed(e);
        }

        private void GenerateTagDataset()
        {
            ShowInfo("Scanning files in {0}", loadRoot);

            DirectoryInfo dir = new DirectoryInfo(loadRoot);
            if(!dir.Exists)
            {
                ShowInfo("Folder not found");
                PopError(null, "Folder {0} is not found", loadRoot);
                return;
            }
            // Each scan builds a fresh dataset, and the grid is rebound to it only after the loop
            // finishes. A scan that fails leaves the previous results on screen.
            ResultsDS data = new ResultsDS();
            try
            {
                // All matching file names are gathered first, and the maximum-files limit is
                // applied only while looping over them.
                FileInfo[] files = dir.GetFiles("*", chkRecurse.Checked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                for(int i = 0; i < files.Length; i++)
                {
                    // The decimal spinner value is compared with the zero-based index. With the
                    // default of 1000, indexes 0 to 999 are read; with 0, no file is read.
                    if(spinMaxFiles.Value <= i)
                        break;
                    ResultsDS.tblResultsRow row = data.tblResults.NewtblResultsRow();
                    // LoadSeq is the file's one-based position in the enumeration. Files with no
                    // processor, or that fail, add no row, so the Seq column can show gaps.
                    row.LoadSeq = i + 1;
                    row.FileName = files[i].FullName;
                    row.FileLength = files[i].Length;

                    // The processor is closed in the finally block
                    ITagProcessor proc = null;
                    try
                    {
                        proc = manager.GetProcessorForFile(files[i].FullName);
                        // With continue, the finally block below still runs, and it sees proc as
                        // null.
                        if (proc == null)
                            continue;

                        ParseResults result = proc.OpenParse(files[i].FullName);

                        // load all the tag data into the memory structure
                        TextFrame frame = result.Tag.Frames.GetFirstTextFrame(FrameID.Title);
                        if (frame != null)
                            row.TagTitle = frame.Text;
                        frame = result.Tag.Frames.GetFirstTextFrame(FrameID.LeadArtist);
                        if (frame != null)
                            row.TagArtist = frame.Text;
                        frame = result.Tag.Frames.GetFirstTextFrame(FrameID.Album);
                        if (frame != null)
                            row.TagAlbum = frame.Text;

                        TrackNumFrame track = (TrackNumFrame)result.Tag.Frames.GetFirstFrameByID(FrameID.TrackNum);
                        if (track != null)
                            row.TagTrackNum = TrackNumFrame.TrackNumToCanonicalString(track.TrackNumber, track.TrackCount);
                        frame = result.Tag.Frames.GetFirstTextFrame(FrameID.Comment);
                        if (frame != null)
                            row.TagComment = frame.Text;
                        frame = result.Tag.Frames.GetFirstTextFrame(FrameID.UserText);
                        if (frame != null)
                            row.TagUserText = frame.Text;
                        frame = result.Tag.Frames.GetFirstTextFrame(FrameID.UrlUser);
                        if (frame != null)
                            row.TagUserUrl = frame.Text;

                        MediaFrame media = result.Tag.Frames.GetFirstFrameByID<MediaFrame>(FrameID.MediaSource);
                        if (media != null)
                            row.TagMedia = media.ToDisplayString();
                        int nPictures = result.Tag.Frames.GetFrameIDCount(FrameID.Picture);
                        // With no pictures, TagPicCount stays null rather than 0.
                        if (nPictures > 0)
                            row.TagPicCount = nPictures;

                        // The row is added only after every frame has been copied, so a file that
                        // throws partway through adds no row.
                        data.tblResults.AddtblResultsRow(row);
                    }
                    catch (Exception ex)
                    {
                        // A failing file is logged and shown in a message box, and the loop goes
                        // on to the next file. Several bad files mean several dialogs.
                        sink.Error(this, ex, "Cannot process file");
                        PopError(ex, "Failed to read '{0}'", files[i].FullName);
                    }
                    finally
                    {
                        if (proc != null)
                        {
                            // The processor is closed on every path out of the try, whether it
                            // completes normally, throws, or leaves through continue.
                            proc.Close();
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is NTagException || ex is IOException || ex is UnauthorizedAccessException)
            {
                // This catch only handles these three exception types. The unused dataset is
                // disposed and the grid keeps its old contents.
                data.Dispose();
                ShowInfo("Scan failed");
                PopError(ex, "Failed to scan folder {0}", loadRoot);
                return;
            }
            // The designer bound the source to the dataset through DataMember "tblResults". Here
            // the source is pointed straight at the new table.
            binderGrid.DataSource = data.tblResults;
            binderGrid.ResetBindings(false);
            ShowInfo("{0}", loadRoot);
            ShowCount();
        }

        private void gridCtl_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells arrive with an index of -1 and have no bound row.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;
            DataGridViewColumn col = gridCtl.Columns[e.ColumnIndex];
            ResultsDS.tblResultsRow row = ((DataRowView)gridCtl.Rows[e.RowIndex].DataBoundItem).Row as ResultsDS.tblResultsRow;
            if (col.Name == colSize.Name)
            {
                // The raw FileLength value is replaced by a formatted byte size for display only.
                e.Value = NTagUtils.NStrFormatByteSize(row.FileLength);
                e.FormattingApplied = true;
            }
            if(col.Name == colComment.Name && !row.IsTagCommentNull())
            {
                sb.Length = 0;
                sb.Append(row.TagComment);
                // The order of these replacements matters: CRLF and LFCR pairs become a pilcrow
                // first, then any lone CR or LF becomes a bullet. For example, "a\r\nb\nc" becomes
                // "a¶b•c".
                sb.Replace("\r\n", "¶");
                sb.Replace("\n\r", "¶");
                sb.Replace("\r", "•");
                sb.Replace("\n", "•");
                e.Value = sb.ToString();
                e.FormattingApplied = true;
            }
        }

        // ========================================================================================
        // Here the log event is handled and added to the list view

        private void sink_TagLog(object sender, LogSinkEventArgs e)
        {
            // A single event can expand into several log lines, and each one becomes its own list
            // view row.
            LogItem[] items = LogSinkEventArgs.ExpandToLines(sender, e);
            foreach (LogItem log in items)
            {
                LogOneLine(log);
            }
        }

        private void LogOneLine(LogItem line)
        {
            // The three arrays run in parallel by position, and Color.Empty means the row keeps
            // its default color. For example, Error is at index 3, so its row is yellow on dark
            // red.
            LogLevel[] levels = new LogLevel[] {LogLevel.Debug, LogLevel.Info, LogLevel.Warning, LogLevel.Error, LogLevel.Undefined, LogLevel.Exception, LogLevel.Fatal, LogLevel.Trace};
            Color[] fore = new Color[] { Color.Blue, Color.DarkGray, Color.Red, Color.Yellow, Color.Empty, Color.Teal, Color.Magenta, Color.Gray };
            Color[] back = new Color[] { Color.Empty, Color.Empty, Color.Empty, Color.DarkRed, Color.Empty, Color.Empty, Color.Empty, Color.Empty};
            ListViewItem li = new ListViewItem(new string[] {line.PrintTime, line.PrintLevel, line.PrintSender, line.PrintMessage});
            int index = Array.IndexOf<LogLevel>(levels, line.Level);
            if (!fore[index].IsEmpty)
            {
                li.ForeColor = fore[index];
            }
            if (!back[index].IsEmpty)
            {
                li.BackColor = back[index];
            }
            lvLog.Items.Add(li);
            // Once the view passes 500 items, the oldest row is removed, so the count stays at
            // 500.
            if (lvLog.Items.Count > 500)
            {
                lvLog.Items.RemoveAt(0);
            }
            if (lvLog.Items.Count > 0)
            {
                // The newest row is scrolled into view and selected, so the log follows new
                // entries.
                lvLog.EnsureVisible(lvLog.Items.Count - 1);
                lvLog.Items[lvLog.Items.Count - 1].Selected = true;
            }
        }

        private void menuLog_Opened(object sender, EventArgs e)
        {
            // Both context menu items are enabled only while the log has rows.
            bool enable = lvLog.Items.Count > 0;
            menuLogClear.Enabled = enable;
            menuLogCopyText.Enabled = enable;
        }

        private void menuLogClear_Click(object sender, EventArgs e)
        {
            lvLog.Items.Clear();
        }

        private void menuLogCopyText_Click(object sender, EventArgs e)
        {
            sb.Length = 0;
            foreach(ListViewItem item in lvLog.Items)
            {
                // A newline is added before every row except the first, so the text has no
                // trailing line break.
                if (sb.Length > 0)
                    sb.AppendFormat(Environment.NewLine);
                // Each row becomes four tab-separated fields: time, level, sender and message.
                sb.AppendFormat("{0}\t{1}\t{2}\t{3}", item.SubItems[0].Text, item.SubItems[1].Text, item.SubItems[2].Text, item.SubItems[3].Text);
            }
            Clipboard.SetData(DataFormats.Text, sb.ToString());
        }

        #region Core Support Code

        private void PopError(Exception ex, string message, params object[] args)
        {
            // The caller's arguments are formatted first, and then the exception's type name and
            // message are added, as in "Failed to read 'x'. IOException: ...".
            message = string.Format(message, args);
            if (ex != null)
                message = string.Format("{0}. {1}: {2}", message, ex.GetType().Name, ex.Message);
            MessageBox.Show(this, NTagUtils.ExpandWrapString(message, 100), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void timerMain_Tick(object sender, EventArgs e)
        {
            ShowTime();
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            InnerScan();
        }

        private void DoCommandFileScan(object sender, EventArgs e)
        {
            InnerScan();
        }

        private void DoCommandFileExit(object sender, EventArgs e)
        {
            Close();
        }

        private void DoCommandHelpAbout(object sender, EventArgs e)
        {
            AboutDialog dialog = new AboutDialog();
            dialog.ShowDialog(this);
            dialog.Dispose();
        }

        private void InnerScan()
        {
            // Only Cancel stops here, and loadRoot keeps its previous value. Any other result
            // starts a scan of the selected path.
            if (folderDlg.ShowDialog(this) == DialogResult.Cancel)
                return;
            loadRoot = folderDlg.SelectedPath;
            GenerateTagDataset();
        }

        private void ShowInfo(string format, params object[] args)
        {
            statpaneInfo.Text = string.Format(format, args);
        }

        private void ShowCount()
        {
            // Because the grid does not allow adding rows, there is no placeholder new row, and
            // this count equals the number of rows loaded.
            statpaneCount.Text = string.Format("{0} Files", gridCtl.Rows.Count);
        }

        private void ShowTime()
        {
            statpaneTime.Text = DateTime.Now.ToLongTimeString();
        }


        private void SetControls()
        {
            // loadRoot is null until InnerScan has taken a path from the folder dialog.
            if(loadRoot == null)
            {
                ShowInfo("No folder has been scanned");
            }
            else
            {
                ShowInfo("{0}", loadRoot);
            }
        }

        #endregion Core Support Code

        /// <summary>
        /// manager is created in OnLoad and is used by every scan.
        /// </summary>
        private ProcessorManager manager;
        private string loadRoot;
        private StringBuilder sb;
        private LogSink sink;
    }
}
