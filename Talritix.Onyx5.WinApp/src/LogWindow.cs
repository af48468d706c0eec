using System;
using System.Drawing;
using System.Windows.Forms;
using Talritix.NTag;

namespace Talritix.Onyx5.WinApp
{
    /// <summary>
    /// The log window: a Log2List showing the log lines buffered so far and every line logged
    /// while the window is open. Its place is kept in AppSettings.LogWindowRect.
    /// </summary>
    public class LogWindow : BaseWindow
    {
        private Log2List log2List;
        private LogSinkEventHandler logHandler;

        public LogWindow()
        {
            log2List = new Log2List();
            log2List.Dock = DockStyle.Fill;
            log2List.Name = "log2List";
            Controls.Add(log2List);
            ClientSize = new Size(640, 300);
            Name = "LogWindow";
            Text = "Log";
            ShowInTaskbar = false;
            Icon = ComData.ResMan.GetIcon("onyx5");

            Rectangle rc = ComData.Settings.LogWindowRect;
            if (!rc.IsEmpty)
            {
                StartPosition = FormStartPosition.Manual;
                Bounds = rc;
            }
            ApplySettings();
        }

        public void ApplySettings()
        {
            log2List.Font = ComData.Settings.LogFont;
        }

        /// <summary>
        /// The list takes lines only once it is created, so the buffer is replayed and the log
        /// subscribed when the window first shows.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            foreach (LogBufferItem item in ComData.GetLogBuffer(false))
            {
                log2List.Log(item.Sender, item.Args);
            }
            logHandler = new LogSinkEventHandler(log2List.Log);
            ComData.AppLog += logHandler;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (logHandler != null)
            {
                ComData.AppLog -= logHandler;
            }
            ComData.Settings.LogWindowRect = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            base.OnFormClosed(e);
        }
    }
}
