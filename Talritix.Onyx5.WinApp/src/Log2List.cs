/*
 * Shows log lines in an owner-drawn list box, coloured by severity, and keeps at most Capacity
 * lines. Logging calls from any thread split the message and any exception text into one item per
 * line and push those items onto a locked stack. A UI timer then drains the stack, restores
 * arrival order and copies each item into a fixed, preallocated array, shifting the array up once
 * it is full. Rows are drawn column by column using widths measured from sample strings, and the
 * horizontal scroll extent follows the widest measured row. Changes to options, theme, padding or
 * font remeasure the rows and repaint them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Talritix.NTag;

namespace Talritix.Onyx5.WinApp
{
	/// <summary>
	/// Wraps a single docked ListBox whose items are the ItemData objects of a reused pool, plus a
	/// context menu that edits the display options.
	/// </summary>
	public class Log2List : UserControl
	{
		#region Constructor and control events

		public Log2List()
		{
			// The order of this array fixes the index used in all four colour arrays below, so a
			// level added here needs an entry at the same position in each of them.
			levels = new LogLevel[] { LogLevel.Info, LogLevel.Warning, LogLevel.Error, LogLevel.Fatal, LogLevel.Audit, LogLevel.Debug, LogLevel.Trace, LogLevel.Exception };

			// Initialise the 'Standard' theme array
			ForeColorsStandard = new Color[] { 
				Color.Black,      // Info
				Color.Magenta,    // Warning
				Color.Red,        // Error
				Color.White,      // Fatal
				Color.Blue,       // Audit
				Color.Teal,       // Debug
				Color.Gray,       // Trace
				Color.Red         // Exception
			};

			// Color.Empty entries mean "use the list's own colour", which DrawItem resolves at
			// paint time from the colours the active theme sets.
			BackColorsStandard = new Color[] { 
				Color.Empty,    // Info
				Color.Empty,    // Warning
				Color.Empty,    // Error
				Color.Red,      // Fatal
				Color.Empty,    // Audit
				Color.Empty,    // Debug
				Color.Empty,    // Trace
				Color.Empty     // Exception
			};

			// Initialise the 'Reverse' theme array
			ForeColorsReverse = new Color[] { 
				Color.White,    // Info
				Color.Magenta,  // Warning
				Color.Red,      // Error
				Color.White,    // Fatal
				Color.Cyan,     // Audit
				Color.Teal,     // Debug
				Color.Gray,     // Trace
				Color.Red       // Exception
			};

			BackColorsReverse = new Color[] { 
				Color.Empty,    // Info
				Color.Empty,    // Warning
				Color.Empty,    // Error
				Color.Red,      // Fatal
				Color.Empty,    // Audit
				Color.Empty,    // Debug
				Color.Empty,    // Trace
				Color.Empty     // Exception
			};

			// Must run before ColorTheme is set, because the theme setter writes colours onto
			// listCtl, which is created here.
			InitializeComponent();

			ColorTheme = ColorThemeName.Standard;

			stack = new Stack<ItemData>();

			shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			longTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
			// Turns the culture patterns into width samples by replacing each word character with
			// '8', e.g. "dd/MM/yyyy" becomes "88/88/8888"; CalcColumnWidths measures these
			// samples.
			shortDateSample = Regex.Replace(shortDatePattern, @"\w", "8", RegexOptions.IgnoreCase);
			longTimeSample = Regex.Replace(longTimePattern, @"\w", "8", RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Allocates the item pool and measures row height and column widths once the control
		/// exists, since measuring needs Graphics from listCtl.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			PrepareItemArray();
			RecalcMetrics();
			CalcColumnWidths();
		}

		#endregion

		#region Properties

		private int capacity = 500;
		[DefaultValue(500)]
		[Category("Logging")]
		[Description("Gets or sets the capacity of the logging buffer (10-2000). Setting the value clears the logging items.")]
		public int Capacity
		{
			get { return capacity; }
			// Any accepted value discards all current lines, because PrepareItemArray allocates a
			// new pool and clears the list.
			set {
				if( value < 10 || value > 2000 ) {
					throw new ArgumentOutOfRangeException( "Capacity", "Valid range is 10 to 2000" );
				}
				capacity = value;
				PrepareItemArray();
				SetListMaxExtent();
			}
		}

		[Browsable(false)]
		public int Count
		{
			// logCount keeps rising past the capacity as lines roll over, so it is clamped here;
			// with capacity 500 and 620 lines drained, Count is 500.
			get { return Math.Min( logCount, capacity ); }
		}

		private ColorThemeName colorTheme;
		[DefaultValue(typeof(ColorThemeName), "Standard")]
		[Category("Logging")]
		[Description("Gets or sets the name of the colour theme for the control.")]
		public ColorThemeName ColorTheme
		{
			get { return colorTheme; }
			set { 
				colorTheme = value; 
				// Reverse swaps the window background and text system colours, so Info lines there
				// use White on the dark background.
				switch( colorTheme ) {
					case ColorThemeName.Standard:
						activeForeColors = ForeColorsStandard;
						activeBackColors = BackColorsStandard;
						listCtl.BackColor = SystemColors.Window;
						listCtl.ForeColor = SystemColors.WindowText;
						break;

					case ColorThemeName.Reverse:
						activeForeColors = ForeColorsReverse;
						activeBackColors = BackColorsReverse;
						listCtl.BackColor = SystemColors.WindowText;
						listCtl.ForeColor = SystemColors.Window;
						break;
				}
				ForceRedraw();
			}
		}

		bool showDate = true;
		[DefaultValue(true)]
		[Category("Logging")]
		[Description("Gets or sets a flag indicating if the date is shown in the logging lines.")]
		public bool ShowDate
		{
			get { return showDate; }
			// Each display toggle goes through FormattingChanged, so column widths and row lengths
			// are recomputed before the repaint.
			set { showDate = value; FormattingChanged(); }
		}

		bool showTime = true;
		[DefaultValue(true)]
		[Category("Logging")]
		[Description("Gets or sets a flag indicating if the time is shown in the logging lines.")]
		public bool ShowTime
		{
			get { return showTime; }
			set { showTime = value; FormattingChanged(); }
		}

		bool showMilliseconds = true;
		[DefaultValue(true)]
		[Category("Logging")]
		[Description("Gets or sets a flag indicating if the time milliseconds is shown in the logging lines.")]
		public bool ShowMilliseconds
		{
			get { return showMilliseconds; }
			set { showMilliseconds = value; FormattingChanged(); }
		}

		bool showLevel = true;
		[DefaultValue(true)]
		[Category("Logging")]
		[Description("Gets or sets a flag indicating if the loging severity level is shown in the logging lines.")]
		public bool ShowLevel
		{
			get { return showLevel; }
			set { showLevel = value; FormattingChanged(); }
		}

		bool showThread = false;
		[DefaultValue(false)]
		[Category("Logging")]
		[Description("Gets or sets a flag indicating if the managed thread ID is shown in the logging lines.")]
		public bool ShowThread
		{
			get { return showThread; }
			set { showThread = value; FormattingChanged(); }
		}

		bool showSender = true;
		[DefaultValue(true)]
		[Category("Logging")]
		[Description("Gets or sets a flag indicating if the sender is shown in the logging lines.")]
		public bool ShowSender
		{
			get { return showSender; }
			set { showSender = value; FormattingChanged(); }
		}

		int lineHeightPadding = 0;
		[DefaultValue(0)]
		[Category("Logging")]
		[Description("Gets or sets the extra total padding height added to each display logging line.")]
		public int LineHeightPadding
		{
			get { return lineHeightPadding; }
			set {
				// The padding menu offers only 0 to 12, but code may set up to 20.
				if( value < 0 || value > 20 ) {
					throw new ArgumentOutOfRangeException( "LineHeightPadding", "Valid range is 0 to 20" );
				}
				lineHeightPadding = value;
				RecalcMetrics();
				ForceRedraw();
			}
		}

		#endregion

		/// <summary>
		/// Appended to the long time pattern to show milliseconds; CalcColumnWidths adds ".888" to
		/// the sample to match.
		/// </summary>
		const string TimeDecimalPattern = ".fff";
		/// <summary>
		/// Read without the lock by logging threads; it is set on the UI thread when the drain
		/// timer starts and cleared under the lock in the tick, so one batch needs only one timer
		/// start.
		/// </summary>
		volatile bool popping;
		/// <summary>
		/// Debounces resize handling: true from the first size change until timerResize fires.
		/// </summary>
		bool resizing;
		Stack<ItemData> stack;
		/// <summary>
		/// Pool of Capacity objects, the same instances the list box holds, so rolling the log
		/// copies data between slots and the list entries stay where they are.
		/// </summary>
		ItemData[] items;
		/// <summary>
		/// Total lines drained since the last clear; below capacity it is also the next free pool
		/// slot.
		/// </summary>
		int logCount;
		/// <summary>
		/// Font height plus lineHeightPadding, used as both ItemHeight and the drawing rectangle
		/// height.
		/// </summary>
		int rowHeight;
		int colwideDate;
		int colwideTime;
		int colwideLevel;
		int colwideThread;
		string shortDatePattern;
		string longTimePattern;
		string shortDateSample;
		string longTimeSample;

		Color[] activeForeColors;
		Color[] activeBackColors;
		readonly Color[] ForeColorsStandard;
		readonly Color[] BackColorsStandard;
		readonly Color[] ForeColorsReverse;
		readonly Color[] BackColorsReverse;

		LogLevel[] levels;
		
		#region Public methods

		/// <summary>
		/// Each level method forwards to Log with that level, stamping the current UTC time; the
		/// overloads with an exception add its text as extra lines.
		/// </summary>
		public void Info( object sender, string format, params object[] args )
		{
			Log( sender, null, LogLevel.Info, format, args );
		}

		public void Info(object sender, Exception ex, string format, params object[] args)
		{
			Log( sender, ex, LogLevel.Info, format, args );
		}

		public void Warn( object sender, string format, params object[] args )
		{
			Log( sender, null, LogLevel.Warning, format, args );
		}

		public void Warn( object sender, Exception ex, string format, params object[] args )
		{
			Log( sender, ex, LogLevel.Warning, format, args );
		}

		public void Error( object sender, string format, params object[] args )
		{
			Log( sender, null, LogLevel.Error, format, args );
		}

		public void Error( object sender, Exception ex, string format, params object[] args )
		{
			Log( sender, ex, LogLevel.Error, format, args );
		}

		public void Fatal( object sender, string format, params object[] args )
		{
			Log( sender, null, LogLevel.Fatal, format, args );
		}

		public void Fatal( object sender, Exception ex, string format, params object[] args )
		{
			Log( sender, ex, LogLevel.Fatal, format, args );
		}

		public void Audit( object sender, string format, params object[] args )
		{
			Log( sender, null, LogLevel.Audit, format, args );
		}

		public void Audit( object sender, Exception ex, string format, params object[] args )
		{
			Log( sender, ex, LogLevel.Audit, format, args );
		}

		public void Debug( object sender, string format, params object[] args )
		{
			Log( sender, null, LogLevel.Debug, format, args );
		}

		public void Debug( object sender, Exception ex, string format, params object[] args )
		{
			Log( sender, ex, LogLevel.Debug, format, args );
		}

		public void Trace( object sender, string format, params object[] args )
		{
			Log( sender, null, LogLevel.Trace, format, args );
		}

		public void Trace( object sender, Exception ex, string format, params object[] args )
		{
			Log( sender, ex, LogLevel.Trace, format, args );
		}

		public void Log(object sender, LogSinkEventArgs e)
		{
			// The message goes through as a format with no arguments, so it is used literally and
			// braces in it are not parsed. The line keeps the time it was logged at, also when it
			// is replayed from a buffer.
			LogAt( sender, e.Time.ToUniversalTime(), e.Ex, e.Level, e.Message );
		}

		/// <summary>
		/// Times are stored in UTC and converted to local time only when drawn.
		/// </summary>
		public void Log( object sender, Exception ex, LogLevel level, string format, params object[] args )
		{
			LogAt( sender, DateTime.UtcNow, ex, level, format, args );
		}

		/// <summary>
		/// Builds the message text, then one item per line; null and empty formats become visible
		/// placeholders, and with no args the format is used as is, so braces in it are not parsed.
		/// </summary>
		private void LogAt( object sender, DateTime time, Exception ex, LogLevel level, string format, params object[] args )
		{
			string message = null;
			if( format == null ) {
				message = "(NULL)";
			}
			else if( format.Length == 0 ) {
				message = "(EMPTY)";
			}
			else if( args == null || args.Length == 0 ) {
				message = format;
			}
			else {
				message = string.Format( format, args );
			}

			// Splits on CR and LF separately and drops empty pieces, so "a\r\n\r\nb" yields two
			// items "a" and "b"; a message made only of line breaks adds no items.
			string[] tokens = message.Split( "\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
			GenerateItems( sender, time, level, tokens );
			if( ex != null ) {
				// Exception text follows the message lines with the same time and level.
				GenerateItems( sender, time, level, NTagUtils.UnstringException( ex ) );
			}
		}

		/// <summary>
		/// Exports the list's rows under the same lock that GenerateItems and PrepareItemArray
		/// take.
		/// </summary>
		public string GetLinesAsText()
		{
			int i;
			ItemData item;
			lock( stack ) {
				StringBuilder sb = new StringBuilder();
				for( i = 0; i < listCtl.Items.Count; i++ ) {
					item = (ItemData)listCtl.Items[i];
					// Writes date, time with milliseconds, full level name, sender and message,
					// tab separated; the times are the stored UTC values in invariant patterns,
					// not the local times shown on screen.
					sb.AppendFormat(
						"{0}\t{1}\t{2}\t{3}\t{4}{5}", 
						item.Time.ToString( CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern ),
						item.Time.ToString( CultureInfo.InvariantCulture.DateTimeFormat.LongTimePattern + TimeDecimalPattern ),
						item.Level,
						item.Sender,
						item.Message, 
						Environment.NewLine 
					);
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Builds an indented XML document in memory: a log root with count, product, machine, user
		/// and UTC stamp attributes, then one item element per row with the message as its text.
		/// </summary>
		public string GetLinesAsXML()
		{
			lock (stack) {
				MemoryStream stm = new MemoryStream();
				XmlTextWriter xtw = new XmlTextWriter(stm, Encoding.Default);
				xtw.Formatting = Formatting.Indented;
				xtw.WriteStartDocument();
				xtw.WriteStartElement("log");
				xtw.WriteAttributeString("count", listCtl.Items.Count.ToString());
				xtw.WriteAttributeString("appProductName", Application.ProductName);
				xtw.WriteAttributeString("appProductVersion", Application.ProductVersion);
				xtw.WriteAttributeString("machineName", Environment.MachineName);
				xtw.WriteAttributeString("userName", Environment.UserName);
				xtw.WriteAttributeString("utc", NTagUtils.CanonicalDate( DateTime.UtcNow ));
				xtw.WriteStartElement("items");
				for (int i = 0; i < listCtl.Items.Count; i++) {
					var item = (ItemData)listCtl.Items[i];
					xtw.WriteStartElement("item");
					xtw.WriteAttributeString("sender", item.Sender);
					xtw.WriteAttributeString("date", item.Time.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern));
					xtw.WriteAttributeString("time", item.Time.ToString(CultureInfo.InvariantCulture.DateTimeFormat.LongTimePattern + TimeDecimalPattern));
					// Only the first letter of the level name is written, as in the display, so
					// Error and Exception both appear as "E".
					xtw.WriteAttributeString("level", item.Level.ToString().Substring(0, 1));
					xtw.WriteString(item.Message);
					xtw.WriteEndElement();
				}
				xtw.WriteEndElement();
				xtw.WriteEndElement();
				xtw.WriteEndDocument();
				xtw.Close();
				// Close flushes the writer into the stream before its bytes are read, and they are
				// decoded with the same encoding they were written in.
				return Encoding.Default.GetString(stm.ToArray());
			}
		}

		public void CopyLinesAsText()
		{
			// The second argument keeps the data on the clipboard after the application exits.
			Clipboard.SetDataObject( new DataObject( DataFormats.Text, GetLinesAsText() ), true );
		}

		public void CopyLinesAsXML()
		{
			// The XML is placed as plain text, not as an XML clipboard format.
			Clipboard.SetDataObject( new DataObject( DataFormats.Text, GetLinesAsXML() ), true );
		}

		/// <summary>
		/// Lines still waiting on the stack are not removed, so a pending drain can add them to the
		/// cleared list.
		/// </summary>
		public void ClearLog()
		{
			PrepareItemArray();
			SetListMaxExtent();
		}

		#endregion

		#region Control event handlers

		private void listCtl_DrawItem(object sender, DrawItemEventArgs e)
		{
			// The list raises DrawItem with index -1 when it has no items; there is nothing to
			// draw then.
			if( e.Index < 0 ) { return; }
			var item = (ItemData)listCtl.Items[e.Index];
			// Position of the level in levels, used to pick from the parallel colour arrays of the
			// active theme.
			var levelIndex = Array.IndexOf<LogLevel>( levels, item.Level );

			var bc = activeBackColors[levelIndex];
			// Fills the whole row first so that rows with a background colour (Fatal in both
			// themes) are painted edge to edge.
			SolidBrush backbrush = new SolidBrush(bc.IsEmpty ? listCtl.BackColor : bc);
			e.Graphics.FillRectangle(backbrush, e.Bounds);
			backbrush.Dispose();

			var fc = activeForeColors[levelIndex];
			SolidBrush textbrush = new SolidBrush(fc.IsEmpty ? listCtl.ForeColor : fc);

			// Every cell is one line, vertically centred so that extra padding splits evenly above
			// and below the text; sfC also centres the level and thread cells horizontally.
			StringFormat sfL = new StringFormat(StringFormatFlags.NoWrap);
			sfL.LineAlignment = StringAlignment.Center;

			StringFormat sfC = new StringFormat(sfL);
			sfC.Alignment = StringAlignment.Center;

			// Running left edge of the next cell; with date 70 and time 90 pixels wide, the level
			// cell starts at 160.
			int offset = 0;
			if( showDate ) {
				string sDate = item.Time.ToLocalTime().ToString( shortDatePattern );
				var rc = new RectangleF( e.Bounds.X + offset, e.Bounds.Top, colwideDate + 1, rowHeight + 1);
				// Cells that start past the visible right edge are not drawn.
				if( rc.Left < listCtl.ClientRectangle.Right ) {
					e.Graphics.DrawString( sDate, listCtl.Font, textbrush, rc, sfL );
				}
				offset += colwideDate;
			}

			if( showTime ) {
				string sTime = item.Time.ToLocalTime().ToString( showMilliseconds ? longTimePattern + TimeDecimalPattern : longTimePattern );
				var rc = new RectangleF( e.Bounds.X + offset, e.Bounds.Top, colwideTime + 1, rowHeight + 1);
				if( rc.Left < listCtl.ClientRectangle.Right ) {
					e.Graphics.DrawString( sTime, listCtl.Font, textbrush, rc, sfL );
				}
				offset += colwideTime;
			}

			if( showLevel ) {
				string ss = item.Level.ToString().Substring(0, 1);
				var rc = new RectangleF( e.Bounds.X + offset, e.Bounds.Top, colwideLevel + 1, rowHeight + 1);
				if( rc.Left < listCtl.ClientRectangle.Right ) {
					e.Graphics.DrawString( ss, listCtl.Font, textbrush, rc, sfC );
				}
				offset += colwideLevel;
			}

			if( showThread ) {
				// The "##0" pattern prints the thread ID with at least one digit.
				string st = string.Format("{0:##0}", item.ThreadId);
				var rc = new RectangleF( e.Bounds.X + offset, e.Bounds.Top, colwideThread + 1, rowHeight + 1);
				if( rc.Left < listCtl.ClientRectangle.Right ) {
					e.Graphics.DrawString( st, listCtl.Font, textbrush, rc, sfC );
				}
				offset += colwideThread;
			}

			// The sender and message share the last cell, which takes whatever width is left of
			// the row.
			string line = showSender ? string.Format("{0} {1}", item.Sender, item.Message) : item.Message;
			int remWidth = e.Bounds.Right - offset - e.Bounds.Left;
			var rcl = new RectangleF( e.Bounds.X + offset, e.Bounds.Top, remWidth + 1, rowHeight + 1);
			if( rcl.Left < listCtl.ClientRectangle.Right ) {
				e.Graphics.DrawString( line, listCtl.Font, textbrush, rcl, sfL );
			}

			sfC.Dispose();
			sfL.Dispose();
			textbrush.Dispose();
		}

		/// <summary>
		/// Only the first size change starts the 750 ms timer; further changes are ignored until it
		/// fires, so a drag causes one relayout.
		/// </summary>
		private void listCtl_SizeChanged(object sender, System.EventArgs e)
		{
			if( !resizing ) {
				timerResize.Start();
				resizing = true;
			}
		}

		/// <summary>
		/// Order matters: the row height comes first, the row lengths use the new column widths,
		/// and the extent uses the new lengths.
		/// </summary>
		private void listCtl_FontChanged(object sender, EventArgs e)
		{
			RecalcMetrics();
			CalcColumnWidths();
			RecalcAllItemLengths();
			SetListMaxExtent();
			ForceRedraw();
		}

		/// <summary>
		/// Syncs the check marks and enabled states with the current settings each time the menu
		/// opens; the copy and clear items are off when the list is empty.
		/// </summary>
		private void menuLog_Opening( object sender, System.ComponentModel.CancelEventArgs e )
		{
			menuLogShowDate.Checked = showDate;
			menuLogShowTime.Checked = showTime;
			menuLogShowMilliseconds.Checked = showMilliseconds;
			menuLogShowSender.Checked = showSender;
			menuLogShowLevel.Checked = showLevel;
			menuLogShowThreadID.Checked = showThread;
			var logItemsExist = listCtl.Items.Count > 0;
			menuLogCopyText.Enabled = logItemsExist;
			menuLogCopyXml.Enabled = logItemsExist;
			menuLogClear.Enabled = logItemsExist;
			menuLogThemeStandard.Checked = colorTheme == ColorThemeName.Standard;
			menuLogThemeReverse.Checked = colorTheme == ColorThemeName.Reverse;
			// Creates the padding entries the first time the menu opens; later calls see them and
			// add nothing.
			AddPaddingSubMenus();
		}

		private void menuLogFont_Click( object sender, System.EventArgs e )
		{
			fontPicker.Font = listCtl.Font;
			// Setting the list font raises FontChanged, which does all the remeasuring.
			if( fontPicker.ShowDialog(this) == DialogResult.OK ) {
				listCtl.Font = fontPicker.Font;
			}
		}

		private void menuLogThemeStandard_Click(object sender, EventArgs e)
		{
			ColorTheme = ColorThemeName.Standard;
		}

		private void menuLogThemeReverse_Click(object sender, EventArgs e)
		{
			ColorTheme = ColorThemeName.Reverse;
		}

		private void menuLogShowDate_Click( object sender, System.EventArgs e )
		{
			ShowDate = !ShowDate;
		}
		
		private void menuLogShowTime_Click( object sender, System.EventArgs e )
		{
			ShowTime = !ShowTime;
		}

		private void menuLogShowMilliseconds_Click(object sender, EventArgs e)
		{
			ShowMilliseconds = !showMilliseconds;
		}

		private void menuLogShowSender_Click( object sender, System.EventArgs e )
		{
			ShowSender = !ShowSender;
		}

		private void menuLogShowLevel_Click( object sender, System.EventArgs e )
		{
			ShowLevel = !ShowLevel;
		}

		private void menuLogShowThreadID_Click(object sender, EventArgs e)
		{
			ShowThread = !ShowThread;
		}

		private void menuLogCopyText_Click( object sender, System.EventArgs e )
		{	
			CopyLinesAsText();
		}

		private void menuLogCopyXml_Click( object sender, System.EventArgs e )
		{
			CopyLinesAsXML();
		}

		private void menuLogClear_Click( object sender, System.EventArgs e )
		{
			ClearLog();
		}

		/// <summary>
		/// Each entry's Tag holds the boxed int padding set in AddPaddingSubMenus, compared against
		/// the current value to place the check mark.
		/// </summary>
		private void menuLogLinePadding_DropDownOpening( object sender, System.EventArgs e )
		{
			for( int i = 0; i < menuLogLinePadding.DropDownItems.Count; i++ ) {
				int padding = (int)menuLogLinePadding.DropDownItems[i].Tag;
				var subm = (ToolStripMenuItem)menuLogLinePadding.DropDownItems[i];
				subm.Checked = LineHeightPadding == padding;
			}
		}

		private void AddPaddingSubMenus()
		{
			if( menuLogLinePadding.DropDownItems.Count == 0 ) {
				// Builds 13 entries, for 0 to 12 pixels.
				for( int i = 0; i <= 12; i++ ) {
					var mi = new ToolStripMenuItem();
					mi.Text = string.Format("{0} pixel{1}", i, (i == 1 ? "" : "s"));
					mi.Name = string.Format("logMenuLinePadding{0}", i);
					mi.Tag = i;
					mi.Click += submenu_Click;
					menuLogLinePadding.DropDownItems.Add(mi);
				}
			}
		}

		private void submenu_Click(object sender, EventArgs e)
		{
			// Goes through the property so the range check, the metrics update and the redraw all
			// run.
			LineHeightPadding = (int)((ToolStripMenuItem)sender).Tag;
		}

		#endregion

		#region Timers and internal methods

		/// <summary>
		/// Runs on the logging thread: each token becomes an item with the shared time, level and
		/// sender and the calling thread's ID, pushed under the lock.
		/// </summary>
		private void GenerateItems(object sender, DateTime time, LogLevel level, string[] tokens)
		{
			lock( stack ) {
				for( int i = 0; i < tokens.Length; i++ ) {
					var item = new ItemData();
					item.Time = time;
					item.Level = level;
					item.ThreadId = Thread.CurrentThread.ManagedThreadId;
					item.Message = tokens[i];
					item.Sender = SenderToString( sender );
					stack.Push(item);
				}
			}
			// A Forms timer must be started on the UI thread, so calls from other threads are
			// marshalled with BeginInvoke; the 80 ms interval batches the lines logged before the
			// tick.
			if( !popping ) {
				if( !InvokeRequired ) {
					StartPopTimer();
				}
				else {
					BeginInvoke( new MethodInvoker( () => { StartPopTimer(); } ) );
				}
			}
		}

		private void StartPopTimer()
		{
			popping = true;
			timerPopItems.Start();
		}

		private void timerPopItems_Tick(object sender, System.EventArgs e)
		{
			// Stopped first so that each tick drains one batch; the next log call starts it again.
			timerPopItems.Stop();
			ItemData[] array = null;
			lock( stack ) {
				// Reset before the drain, so a line logged from here on starts the timer again.
				popping = false;
				array = stack.ToArray();
				stack.Clear();
			}
			// Stack.ToArray lists the newest item first, so reversing restores arrival order:
			// pushes A, B, C give C, B, A, reversed to A, B, C.
			Array.Reverse(array);

			listCtl.BeginUpdate();
			// A single Graphics object is used to measure the whole batch.
			Graphics g = listCtl.CreateGraphics();
			for( int i = 0; i < array.Length; i++ ) {
				ItemData item = null;
				// Below capacity the next free slot is filled and added to the list. When full,
				// slot 1 to capacity-1 data moves down one slot and the new line goes into the
				// last slot; with capacity 10, the 11th line moves slots 1–9 into 0–8 and fills
				// slot 9.
				if( logCount < capacity ) {
					item = items[logCount];
					array[i].CopyDataTo(item);
					listCtl.Items.Add( item );
				}
				else {
					for( int j = 1; j < capacity; j++ ) {
						items[j].CopyDataTo(items[j - 1]);
					}
					item = items[capacity - 1];
					array[i].CopyDataTo( item );
				}
				CalcItemLength( item, g );
				// Counts every drained line, including those that roll older ones out.
				logCount++;
			}
			g.Dispose();
			SetListMaxExtent();
			// Selecting the last row scrolls the list to the newest line.
			listCtl.SelectedIndex = listCtl.Items.Count - 1;
			listCtl.EndUpdate();
		}

		private void ForceRedraw()
		{
			listCtl.Invalidate();
		}

		private void RecalcMetrics()
		{
			// Padding is added to the font height, so an 11-pixel font with padding 4 gives
			// 15-pixel rows.
			rowHeight = listCtl.Font.Height + lineHeightPadding;
			listCtl.ItemHeight = rowHeight;
		}

		/// <summary>
		/// Remeasures every row after column widths, shown columns or the font change.
		/// </summary>
		private void RecalcAllItemLengths()
		{
			Graphics g = listCtl.CreateGraphics();
			for( int i = 0; i < listCtl.Items.Count; i++ ) {
				CalcItemLength( (ItemData)listCtl.Items[i], g );
			}
			g.Dispose();
		}

		/// <summary>
		/// A row's pixel length is the sum of the shown column widths plus the measured
		/// sender-and-message text; date 70 + time 90 + level 10 + text 300 gives 470.
		/// </summary>
		private void CalcItemLength(ItemData item, Graphics g)
		{
			var grx = (g == null ? listCtl.CreateGraphics() : g);
			string msg = showSender ? string.Format("{0} {1}", item.Sender, item.Message) : item.Message;
			item.Length = (showDate ? colwideDate : 0) 
				+ (showTime ? colwideTime : 0) 
				+ (showLevel ? colwideLevel : 0) 
				+ (showThread ? colwideThread : 0) 
				+ (int)g.MeasureString( msg, listCtl.Font ).Width;
			if( g == null ) {
				grx.Dispose();
			}
		}

		/// <summary>
		/// The extent is the widest row length; the scrollbar shows only when that exceeds the list
		/// width, so an empty list gets extent 0 and no scrollbar.
		/// </summary>
		private void SetListMaxExtent()
		{
			int maxwidth = 0;
			for( int i = 0; i < listCtl.Items.Count; i++ ) {
				ItemData di = (ItemData)listCtl.Items[i];
				if( di.Length > maxwidth ) {
					maxwidth = di.Length;
				}
			}
			listCtl.HorizontalExtent = maxwidth;
			listCtl.HorizontalScrollbar = maxwidth > listCtl.Width;
		}

		/// <summary>
		/// Column widths are measured from the sample strings and rounded up: "M" serves as a wide
		/// single letter for the level, "888" covers three-digit thread IDs.
		/// </summary>
		private void CalcColumnWidths()
		{
			Graphics g = listCtl.CreateGraphics();
			colwideDate = Convert.ToInt32( Math.Ceiling( g.MeasureString( shortDateSample, listCtl.Font ).Width ) );
			// Depends on ShowMilliseconds, so toggling it changes this width through
			// FormattingChanged.
			colwideTime = Convert.ToInt32( Math.Ceiling( g.MeasureString( ShowMilliseconds ? longTimeSample + ".888" : longTimeSample, listCtl.Font ).Width ) );
			colwideLevel = Convert.ToInt32( Math.Ceiling( g.MeasureString( "M", listCtl.Font ).Width ) );
			colwideThread = Convert.ToInt32( Math.Ceiling( g.MeasureString( "888", listCtl.Font ).Width ) );
			g.Dispose();
		}

		/// <summary>
		/// Replaces the pool with Capacity new slots, each holding its position, and resets the
		/// list and count together under the lock.
		/// </summary>
		private void PrepareItemArray()
		{
			lock( stack ) {
				this.items = new ItemData[Capacity];
				for( int i = 0; i < items.Length; i++ ) {
					items[i] = new ItemData();
					items[i].Index = i;
				}
				listCtl.Items.Clear();
				logCount = 0;
			}
		}

		/// <summary>
		/// Widths first, then the row lengths built from them, then the extent from those lengths.
		/// </summary>
		private void FormattingChanged()
		{
			CalcColumnWidths();
			RecalcAllItemLengths();
			SetListMaxExtent();
			ForceRedraw();
		}

		private void timerResize_Tick(object sender, System.EventArgs e)
		{
			timerResize.Stop();
			// Scrolls to the last row after the resize settles, before the extent is recalculated
			// for the new width.
			listCtl.TopIndex = listCtl.Items.Count - 1;
			SetListMaxExtent();
			ForceRedraw();
			resizing = false;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Gives the sender column text: "-" for null or an empty string, the string itself, a
		/// Type's name, or otherwise the runtime type name of the object, such as "MainForm" when a
		/// form passes itself.
		/// </summary>
		private string SenderToString( object sender )
		{
			if( sender == null ) {
				return "-";
			}
			if( sender is string ) {
				var s = (string)sender;
				return s.Length == 0 ? "-" : s;
			}
			if( sender is Type ) {
				return ((Type)sender).Name;
			}
			return sender.GetType().Name;
		}

		/// <summary>
		/// Writes the list rows to the debug output, one line each, via TraceLine.
		/// </summary>
		private void DumpList()
		{
			TraceLine( "list count = {0}", listCtl.Items.Count );
			for( int i = 0; i < listCtl.Items.Count; i++ ) {
				var item = (ItemData)listCtl.Items[i];
				TraceLine( "list  {0,3}. {1}", i, item );
			}
		}

		/// <summary>
		/// Writes every pool slot to the debug output, including slots not yet in the list.
		/// </summary>
		private void DumpItems()
		{
			TraceLine( "items length = {0}", items.Length );
			int i = 0;
			while( i < items.Length ) {
				TraceLine( "items  {0,3}. {1}", i, items[i] );
				i++;
			}
		}

		/// <summary>
		/// Debug output lines are prefixed with "## ".
		/// </summary>
		private void TraceLine( string format, params object[] args )
		{
			System.Diagnostics.Debug.WriteLine( "## " + string.Format( format, args ) );
		}

		#endregion

		#region Data structures
		
		/// <summary>
		/// Data for one displayed line; pool instances are reused, with CopyDataTo overwriting
		/// their contents as lines roll.
		/// </summary>
		private sealed class ItemData
		{
			public int Index { get; set; }
			public string Sender { get; set; }
			public DateTime Time { get; set; }
			public LogLevel Level { get; set; }
			public int ThreadId { get; set; }
			public string Message { get; set; }
			public int Length { get; set; }

			public override string ToString()
			{
				// Debug form: measured length in brackets, then current-culture date, time and
				// milliseconds, level letter, thread, sender and message.
				return string.Format("[{0}] {1:d} {1:T}.{1:fff} {2} {3} {4} {5}", Length, Time, Level.ToString().Substring(0, 1), ThreadId, Sender, Message);
			}

			/// <summary>
			/// Copies everything except Index, so a pool slot keeps its own position as data moves
			/// through it.
			/// </summary>
			public void CopyDataTo( ItemData target )
			{
				target.Sender = Sender;
				target.Time = Time;
				target.Level = Level;
				target.ThreadId = ThreadId;
				target.Message = Message;
				target.Length = Length;
			}
		}


		#endregion

		#region Designer

		/// <summary>
		/// Container that owns the context menu and both timers, disposed with the control.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ListBox listCtl;
		private System.Windows.Forms.ContextMenuStrip menuLog;
		private System.Windows.Forms.ToolStripMenuItem menuLogFont;
		private System.Windows.Forms.FontDialog fontPicker;
		private System.Windows.Forms.ToolStripSeparator menuLogSep1;
		private ToolStripMenuItem menuLogShowDate;
		private ToolStripMenuItem menuLogShowTime;
		private ToolStripMenuItem menuLogShowMilliseconds;
		private ToolStripMenuItem menuLogShowSender;
		private ToolStripMenuItem menuLogShowLevel;
		private ToolStripSeparator menuLogSep2;
		private ToolStripMenuItem menuLogClear;
		private ToolStripMenuItem menuLogCopyText;
		private ToolStripMenuItem menuLogCopyXml;
		private System.Windows.Forms.Timer timerPopItems;
		private ToolStripMenuItem menuLogShowThreadID;
		private System.Windows.Forms.Timer timerResize;
		private ToolStripMenuItem menuLogTheme;
		private ToolStripMenuItem menuLogThemeStandard;
		private ToolStripMenuItem menuLogThemeReverse;
		private ToolStripMenuItem menuLogLinePadding;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container disposes the menu and timers; listCtl is disposed through
			// the Controls collection by the base class.
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.listCtl = new ListBox();
			this.menuLog = new ContextMenuStrip(this.components);
			this.menuLogFont = new ToolStripMenuItem();
			this.menuLogTheme = new ToolStripMenuItem();
			this.menuLogThemeStandard = new ToolStripMenuItem();
			this.menuLogThemeReverse = new ToolStripMenuItem();
			this.menuLogSep1 = new ToolStripSeparator();
			this.menuLogShowDate = new ToolStripMenuItem();
			this.menuLogShowTime = new ToolStripMenuItem();
			this.menuLogShowMilliseconds = new ToolStripMenuItem();
			this.menuLogShowLevel = new ToolStripMenuItem();
			this.menuLogShowThreadID = new ToolStripMenuItem();
			this.menuLogShowSender = new ToolStripMenuItem();
			this.menuLogSep2 = new ToolStripSeparator();
			this.menuLogCopyText = new ToolStripMenuItem();
			this.menuLogCopyXml = new ToolStripMenuItem();
			this.menuLogClear = new ToolStripMenuItem();
			this.menuLogLinePadding = new ToolStripMenuItem();
			this.fontPicker = new FontDialog();
			this.timerPopItems = new System.Windows.Forms.Timer(this.components);
			this.timerResize = new System.Windows.Forms.Timer(this.components);
			this.menuLog.SuspendLayout();
			this.SuspendLayout();
			// 
			// listCtl
			// 
			this.listCtl.BorderStyle = BorderStyle.None;
			this.listCtl.ContextMenuStrip = this.menuLog;
			this.listCtl.Dock = DockStyle.Fill;
			this.listCtl.DrawMode = DrawMode.OwnerDrawFixed;
			this.listCtl.FormattingEnabled = true;
			this.listCtl.IntegralHeight = false;
			this.listCtl.Location = new System.Drawing.Point(0, 0);
			this.listCtl.Margin = new Padding(0);
			this.listCtl.Name = "listCtl";
			this.listCtl.Size = new System.Drawing.Size(414, 333);
			this.listCtl.TabIndex = 0;
			this.listCtl.DrawItem += new DrawItemEventHandler(this.listCtl_DrawItem);
			this.listCtl.SizeChanged += new EventHandler(this.listCtl_SizeChanged);
			this.listCtl.FontChanged += new EventHandler(this.listCtl_FontChanged);
			// 
			// menuLog
			// 
			this.menuLog.Items.AddRange(new ToolStripItem[] {
            this.menuLogFont,
            this.menuLogTheme,
            this.menuLogSep1,
            this.menuLogShowDate,
            this.menuLogShowTime,
            this.menuLogShowMilliseconds,
            this.menuLogShowLevel,
            this.menuLogShowThreadID,
            this.menuLogShowSender,
            this.menuLogSep2,
            this.menuLogCopyText,
            this.menuLogCopyXml,
            this.menuLogClear,
            this.menuLogLinePadding});
			this.menuLog.Name = "menuLog";
			this.menuLog.Size = new System.Drawing.Size(173, 280);
			this.menuLog.Opening += new System.ComponentModel.CancelEventHandler(this.menuLog_Opening);
			// 
			// menuLogFont
			// 
			this.menuLogFont.Name = "menuLogFont";
			this.menuLogFont.Size = new System.Drawing.Size(172, 22);
			this.menuLogFont.Text = "&Font...";
			this.menuLogFont.Click += new EventHandler(this.menuLogFont_Click);
			// 
			// menuLogTheme
			// 
			this.menuLogTheme.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuLogThemeStandard,
            this.menuLogThemeReverse});
			this.menuLogTheme.Name = "menuLogTheme";
			this.menuLogTheme.Size = new System.Drawing.Size(172, 22);
			this.menuLogTheme.Text = "Colour Theme";
			// 
			// menuLogThemeStandard
			// 
			this.menuLogThemeStandard.Name = "menuLogThemeStandard";
			this.menuLogThemeStandard.Size = new System.Drawing.Size(121, 22);
			this.menuLogThemeStandard.Text = "&Standard";
			this.menuLogThemeStandard.Click += new EventHandler(this.menuLogThemeStandard_Click);
			// 
			// menuLogThemeReverse
			// 
			this.menuLogThemeReverse.Name = "menuLogThemeReverse";
			this.menuLogThemeReverse.Size = new System.Drawing.Size(121, 22);
			this.menuLogThemeReverse.Text = "&Reverse";
			this.menuLogThemeReverse.Click += new EventHandler(this.menuLogThemeReverse_Click);
			// 
			// menuLogSep1
			// 
			this.menuLogSep1.Name = "menuLogSep1";
			this.menuLogSep1.Size = new System.Drawing.Size(169, 6);
			// 
			// menuLogShowDate
			// 
			this.menuLogShowDate.Name = "menuLogShowDate";
			this.menuLogShowDate.Size = new System.Drawing.Size(172, 22);
			this.menuLogShowDate.Text = "Show &Date";
			this.menuLogShowDate.Click += new EventHandler(this.menuLogShowDate_Click);
			// 
			// menuLogShowTime
			// 
			this.menuLogShowTime.Name = "menuLogShowTime";
			this.menuLogShowTime.Size = new System.Drawing.Size(172, 22);
			this.menuLogShowTime.Text = "Show &Time";
			this.menuLogShowTime.Click += new EventHandler(this.menuLogShowTime_Click);
			// 
			// menuLogShowMilliseconds
			// 
			this.menuLogShowMilliseconds.Name = "menuLogShowMilliseconds";
			this.menuLogShowMilliseconds.Size = new System.Drawing.Size(172, 22);
			this.menuLogShowMilliseconds.Text = "Show &Milliseconds";
			this.menuLogShowMilliseconds.Click += new EventHandler(this.menuLogShowMilliseconds_Click);
			// 
			// menuLogShowLevel
			// 
			this.menuLogShowLevel.Name = "menuLogShowLevel";
			this.menuLogShowLevel.Size = new System.Drawing.Size(172, 22);
			this.menuLogShowLevel.Text = "Show &Level";
			this.menuLogShowLevel.Click += new EventHandler(this.menuLogShowLevel_Click);
			// 
			// menuLogShowThreadID
			// 
			this.menuLogShowThreadID.Name = "menuLogShowThreadID";
			this.menuLogShowThreadID.Size = new System.Drawing.Size(172, 22);
			this.menuLogShowThreadID.Text = "Show &Thread ID";
			this.menuLogShowThreadID.Click += new EventHandler(this.menuLogShowThreadID_Click);
			// 
			// menuLogShowSender
			// 
			this.menuLogShowSender.Name = "menuLogShowSender";
			this.menuLogShowSender.Size = new System.Drawing.Size(172, 22);
			this.menuLogShowSender.Text = "Show &Sender";
			this.menuLogShowSender.Click += new EventHandler(this.menuLogShowSender_Click);
			// 
			// menuLogSep2
			// 
			this.menuLogSep2.Name = "menuLogSep2";
			this.menuLogSep2.Size = new System.Drawing.Size(169, 6);
			// 
			// menuLogCopyText
			// 
			this.menuLogCopyText.Name = "menuLogCopyText";
			this.menuLogCopyText.Size = new System.Drawing.Size(172, 22);
			this.menuLogCopyText.Text = "Copy as Text";
			this.menuLogCopyText.Click += new EventHandler(this.menuLogCopyText_Click);
			// 
			// menuLogCopyXml
			// 
			this.menuLogCopyXml.Name = "menuLogCopyXml";
			this.menuLogCopyXml.Size = new System.Drawing.Size(172, 22);
			this.menuLogCopyXml.Text = "Copy as XML";
			this.menuLogCopyXml.Click += new EventHandler(this.menuLogCopyXml_Click);
			// 
			// menuLogClear
			// 
			this.menuLogClear.Name = "menuLogClear";
			this.menuLogClear.Size = new System.Drawing.Size(172, 22);
			this.menuLogClear.Text = "&Clear";
			this.menuLogClear.Click += new EventHandler(this.menuLogClear_Click);
			// 
			// menuLogLinePadding
			// 
			this.menuLogLinePadding.Name = "menuLogLinePadding";
			this.menuLogLinePadding.Size = new System.Drawing.Size(172, 22);
			this.menuLogLinePadding.Text = "Line Padding";
			this.menuLogLinePadding.DropDownOpening += new EventHandler(this.menuLogLinePadding_DropDownOpening);
			// 
			// timerPopItems
			// 
			this.timerPopItems.Interval = 80;
			this.timerPopItems.Tick += new EventHandler(this.timerPopItems_Tick);
			// 
			// timerResize
			// 
			this.timerResize.Interval = 750;
			this.timerResize.Tick += new EventHandler(this.timerResize_Tick);
			// 
			// Log2List
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.listCtl);
			this.Margin = new Padding(0);
			this.Name = "Log2List";
			this.Size = new System.Drawing.Size(414, 333);
			this.menuLog.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
