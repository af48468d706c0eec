/*
 * Each OnActivate call fills the label with the frame's ID and the read-only multiline box with
 * the frame's ToString text. Nothing here writes back to the frame.
 */
using System;
using System.Windows.Forms;

using Talritix.NTag;

namespace Talritix.NTag.FramesManager
{
	/// <summary>
	/// Fallback for frames that have no editor of their own: shows the frame as text. Nothing is
	/// edited here.
	/// </summary>
	public class UnsupportedFrameEditor : FrameEditorBase
	{
		private Label labelInfo;
		private TextBox textFrame;
		private System.ComponentModel.IContainer components = null;

		public UnsupportedFrameEditor()
		{
			InitializeComponent();
		}

		protected override void OnActivate(IMetaFrame frame)
		{
			labelInfo.Text = string.Format("There is no editor for the {0} frame.", frame.ID);
			textFrame.Text = frame.ToString();

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelInfo = new System.Windows.Forms.Label();
			this.textFrame = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			this.labelInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(326, 24);
			this.labelInfo.TabIndex = 0;
			this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textFrame
			// 
			this.textFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textFrame.Multiline = true;
			this.textFrame.Name = "textFrame";
			this.textFrame.ReadOnly = true;
			this.textFrame.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textFrame.Size = new System.Drawing.Size(326, 80);
			this.textFrame.TabIndex = 1;
			// 
			// UnsupportedFrameEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textFrame);
			this.Controls.Add(this.labelInfo);
			this.Name = "UnsupportedFrameEditor";
			this.Size = new System.Drawing.Size(326, 279);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
