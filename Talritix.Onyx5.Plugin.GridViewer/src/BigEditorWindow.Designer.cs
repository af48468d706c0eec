using System.Drawing;
using System.Windows.Forms;

namespace Talritix.Onyx5.Plugin.GridViewer
{
	partial class BigEditorWindow
	{
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code


		private Panel panelBtns;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private Panel panelMain;
		private global::Talritix.NTag.FramesManager.FramesEditor framesCtl;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.panelBtns = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.panelMain = new System.Windows.Forms.Panel();
			this.framesCtl = new global::Talritix.NTag.FramesManager.FramesEditor();
			this.panelBtns.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBtns
			// 
			this.panelBtns.Controls.Add(this.btnCancel);
			this.panelBtns.Controls.Add(this.btnOK);
			this.panelBtns.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBtns.Location = new System.Drawing.Point(0, 440);
			this.panelBtns.Name = "panelBtns";
			this.panelBtns.Size = new System.Drawing.Size(596, 33);
			this.panelBtns.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(518, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(70, 25);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(443, 5);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(70, 25);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.framesCtl);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Margin = new System.Windows.Forms.Padding(0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
			this.panelMain.Size = new System.Drawing.Size(596, 440);
			this.panelMain.TabIndex = 0;
			// 
			// framesCtl
			// 
			this.framesCtl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.framesCtl.Location = new System.Drawing.Point(5, 5);
			this.framesCtl.Name = "framesCtl";
			this.framesCtl.Size = new System.Drawing.Size(586, 435);
			this.framesCtl.TabIndex = 0;
			this.framesCtl.DataChanged += new Talritix.NTag.FramesManager.DataChangedEventHandler(this.framesCtl_DataChanged);
			this.framesCtl.IgnoreAcceptKey += new Talritix.NTag.FramesManager.IgnoreAcceptKeyEventHandler(this.framesCtl_IgnoreAcceptKey);
			// 
			// BigEditorWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(596, 473);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panelBtns);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(600, 500);
			this.Name = "BigEditorWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Frames Editor (No File Open)";
			this.panelBtns.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
