/*
 * Edits a time frame's timestamp with one date picker that switches between a year-only view and a
 * full-date view. OnActivate casts the frame, picks the starting mode from the stored date, and
 * only then binds the picker's Value to Timestamp. Edits made through that binding reach
 * OnBindChange, which refreshes the info text and reports the change. OnDeactivate removes the
 * bindings, so each activation binds afresh.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Talritix.NTag;

namespace Talritix.NTag.FramesManager
{
	/// <summary>
	/// One editor serves all these time frames.
	/// </summary>
	[FrameEditor(FrameID.Year)]
	[FrameEditor(FrameID.RecordingTime)]
	[FrameEditor(FrameID.ReleaseOriginalTime)]
	[FrameEditor(FrameID.EncodingTime)]
	[FrameEditor(FrameID.ReleaseTime)]

	public class TimeFrameEditor : FrameEditorBase
	{
		private DateTimePicker datepickSingle;
		private RadioButton radioDate;
		private RadioButton radioYear;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private Label labelInfo;
		private Label labelTime;

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.datepickSingle = new System.Windows.Forms.DateTimePicker();
			this.radioDate = new System.Windows.Forms.RadioButton();
			this.radioYear = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.labelTime = new System.Windows.Forms.Label();
			this.labelInfo = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// datepickSingle
			// 
			this.datepickSingle.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.datepickSingle.Location = new System.Drawing.Point(15, 30);
			this.datepickSingle.Name = "datepickSingle";
			this.datepickSingle.Size = new System.Drawing.Size(100, 20);
			this.datepickSingle.TabIndex = 0;
			// 
			// radioDate
			// 
			this.radioDate.Location = new System.Drawing.Point(15, 40);
			this.radioDate.Name = "radioDate";
			this.radioDate.Size = new System.Drawing.Size(55, 20);
			this.radioDate.TabIndex = 1;
			this.radioDate.TabStop = true;
			this.radioDate.Text = "Date";
			this.radioDate.UseVisualStyleBackColor = true;
			this.radioDate.CheckedChanged += new System.EventHandler(this.radioDate_CheckedChanged);
			// 
			// radioYear
			// 
			this.radioYear.Location = new System.Drawing.Point(15, 20);
			this.radioYear.Name = "radioYear";
			this.radioYear.Size = new System.Drawing.Size(55, 20);
			this.radioYear.TabIndex = 0;
			this.radioYear.TabStop = true;
			this.radioYear.Text = "Year";
			this.radioYear.UseVisualStyleBackColor = true;
			this.radioYear.CheckedChanged += new System.EventHandler(this.radioYear_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioDate);
			this.groupBox1.Controls.Add(this.radioYear);
			this.groupBox1.Location = new System.Drawing.Point(15, 10);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(105, 70);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Format";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.labelTime);
			this.groupBox2.Controls.Add(this.datepickSingle);
			this.groupBox2.Location = new System.Drawing.Point(135, 10);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(195, 70);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Value";
			// 
			// labelTime
			// 
			this.labelTime.AutoSize = true;
			this.labelTime.Location = new System.Drawing.Point(125, 34);
			this.labelTime.Name = "labelTime";
			this.labelTime.Size = new System.Drawing.Size(49, 13);
			this.labelTime.TabIndex = 2;
			this.labelTime.Text = "00:00:00";
			this.labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft; 
			// 
			// labelInfo
			// 
			this.labelInfo.AutoSize = true;
			this.labelInfo.Location = new System.Drawing.Point(20, 90);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(90, 13);
			this.labelInfo.TabIndex = 2;
			this.labelInfo.Text = "Format inormation";
			this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft; 
			// 
			// TimeFrameEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "TimeFrameEditor";
			this.Size = new System.Drawing.Size(546, 538);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private TimeFrame tframe;
		/// <summary>
		/// Set while OnActivate picks the initial format, so that the radio handlers do not run
		/// SetFormat a second time.
		/// </summary>
		private bool loading = false;

		public TimeFrameEditor() 
		{
			InitializeComponent();
		}

		protected override void OnActivate(IMetaFrame frame)
		{
			tframe = (TimeFrame)frame;
			loading = true;

			// A new frame holds DateTime.MinValue, which the date picker cannot show; it starts at
			// this year instead.
			if (tframe.Timestamp < DateTimePicker.MinimumDateTime)
				tframe.Timestamp = new DateTime(DateTime.Today.Year, 1, 1);

			// Any timestamp on 1 January opens in year mode, even a real full date such as
			// 2001-01-01.
			if (tframe.Timestamp.Month == 1 && tframe.Timestamp.Day == 1)
			{
				// SetFormat runs before the radio is checked, so the SetInfo inside it still sees
				// the previous radio state; the SetInfo call after this branch sets the correct
				// text.
				SetFormat(0);
				radioYear.Checked = true;
			}
			else
			{
				SetFormat(1);
				radioDate.Checked  = true;
			}
			SetInfo();
			loading = false;

			// Bound only after the format is set, because year mode rewrites Timestamp first.
			SetBinding(datepickSingle, "Value", tframe, "Timestamp");
			// The time is shown as fixed text, set only here; neither picker format edits it.
			labelTime.Text = tframe.Timestamp.ToLongTimeString();
		}

		protected override void OnDeactivate()
		{
			CleanBindings();
		}

		/// <summary>
		/// The info text shows Timestamp's full date in year mode, so it is refreshed before the
		/// change is reported.
		/// </summary>
		protected override void OnBindChange(Control ctl, BindItem bind)
		{	
			SetInfo();
			SendFrameChanged();
		}
	
		private void radioYear_CheckedChanged(object sender, EventArgs e)
		{
			if (loading) return;
			SetFormat(0);
		}

		private void radioDate_CheckedChanged(object sender, EventArgs e)
		{
			if (loading) return;
			SetFormat(1);
		}

		/// <summary>
		/// 0 selects year mode and 1 full-date mode; any other value changes only the info text.
		/// </summary>
		private void SetFormat(int format)
		{
			switch (format)
			{
			case 0: // year
				datepickSingle.Format = DateTimePickerFormat.Custom;
				datepickSingle.CustomFormat = "yyyy";
				datepickSingle.ShowUpDown = true;
				// Year mode moves the date to 1 January and keeps the time. For example,
				// 2004-06-15 10:30:00 becomes 2004-01-01 10:30:00. Switching back to date mode
				// does not restore the month and day.
				tframe.Timestamp = new DateTime(tframe.Timestamp.Year, 1, 1, tframe.Timestamp.Hour, tframe.Timestamp.Minute, tframe.Timestamp.Second);
				// At activation the binding does not exist yet, so the rewritten value is pushed
				// to the picker directly.
				datepickSingle.Value = tframe.Timestamp;
				break;
			
			case 1: // full date
				datepickSingle.Format = DateTimePickerFormat.Short;
				datepickSingle.CustomFormat = null;
				datepickSingle.ShowUpDown = false;
				break;
			}
			SetInfo();
		}

		private void SetInfo()
		{
			// Date mode shows no info text. Year mode shows the full date that will be stored.
			if (radioDate.Checked) labelInfo.Text = null;
			else labelInfo.Text = string.Format("The full date in Year format is assumed to be\n{0}", 
				tframe.Timestamp.ToLongDateString());
		}
	}
}
