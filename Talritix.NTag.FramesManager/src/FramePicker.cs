/*
 * Builds a modal list of each FrameID other than None and Unknown for which
 * Frames.CreateFrameForID succeeds, sorted by the list box. The caller reads SelectedFrameID after
 * the dialog closes. OK stays disabled until an item is selected, and double-clicking a selected
 * item also closes the dialog with OK.
 */
using System;
using System.Windows.Forms;

using Talritix.NTag;

namespace Talritix.NTag.FramesManager
{
	/// <summary>
	/// Modal list of the frame IDs a new frame can be created for; OK returns the picked one in
	/// SelectedFrameID.
	/// </summary>
	public class FramePicker : Form
	{
		private ListBox lbFrames;
		private Button btnOK;
		private Button btnCancel;
		private Panel panelBtns;
		private System.ComponentModel.IContainer components = null;

		public FramePicker()
		{
			InitializeComponent();

			// Only IDs that Frames can create a frame for are offered.
			foreach( FrameID id in Enum.GetValues(typeof(FrameID)) )
			{
				if( id == FrameID.None || id == FrameID.Unknown ) continue;
				try
				{
					// The created frame is thrown away; the call only tests whether the ID is
					// creatable, and an NTagException keeps the ID out of the list.
					Frames.CreateFrameForID(id);
					lbFrames.Items.Add(id);
				}
				catch( NTagException )
				{
				}
			}
			// Nothing is selected yet, so OK starts disabled.
			SetControls();
		}

		public FrameID SelectedFrameID
		{
			get { return lbFrames.SelectedItem == null ? FrameID.None : (FrameID)lbFrames.SelectedItem; }
		}

		private void SetControls()
		{
			btnOK.Enabled = (lbFrames.SelectedItem != null);
		}

		private void lbFrames_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetControls();
		}

		private void lbFrames_DoubleClick(object sender, EventArgs e)
		{
			if( lbFrames.SelectedItem == null ) return;
			DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lbFrames = new System.Windows.Forms.ListBox();
			this.panelBtns = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelBtns.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbFrames
			// 
			this.lbFrames.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbFrames.Name = "lbFrames";
			this.lbFrames.Sorted = true;
			this.lbFrames.TabIndex = 0;
			this.lbFrames.SelectedIndexChanged += new System.EventHandler(this.lbFrames_SelectedIndexChanged);
			this.lbFrames.DoubleClick += new System.EventHandler(this.lbFrames_DoubleClick);
			// 
			// panelBtns
			// 
			this.panelBtns.Controls.Add(this.btnOK);
			this.panelBtns.Controls.Add(this.btnCancel);
			this.panelBtns.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBtns.Name = "panelBtns";
			this.panelBtns.Size = new System.Drawing.Size(234, 40);
			this.panelBtns.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(70, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(151, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			// 
			// FramePicker
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(234, 361);
			this.Controls.Add(this.lbFrames);
			this.Controls.Add(this.panelBtns);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FramePicker";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Frame";
			this.panelBtns.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
