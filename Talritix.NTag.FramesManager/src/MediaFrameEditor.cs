/*
 * Edits a MediaFrame with a drop-down list of media choices and a free-text refinement box.
 * OnStartup binds the list to the pick table from Media.GetListSet. OnActivate copies the frame's
 * values into the controls, then attaches change handlers that write edits back to the frame and
 * call SendFrameChanged. OnDeactivate detaches those handlers.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;

namespace Talritix.NTag.FramesManager
{

	/// <summary>
	/// UI editor and accessor for MediaFrame
	/// </summary>
	[FrameEditor(FrameID.MediaSource)]
	public class MediaFrameEditor : Talritix.NTag.FramesManager.FrameEditorBase
	{
		private Talritix.NTag.MediaFrame mframe;
		private System.Windows.Forms.Panel panelMediaOuter;
		private System.Windows.Forms.TextBox txtRefinement;
		private System.Windows.Forms.Label labelMediaDesc2;
		private System.Windows.Forms.Label labelMediaDesc1;
		private System.Windows.Forms.ComboBox dropMedia;
		private System.ComponentModel.IContainer components = null;

		public MediaFrameEditor()
		{
			InitializeComponent();
		}

		protected override void OnStartup()
		{
			Talritix.NTag.PickDS pickset = Talritix.NTag.Media.GetListSet( "<none>", "<none>" );

			Debug.WriteLine( NTagUtils.DumpDataSet(pickset) );

			// Each row's value is its PickName and its shown text is its PickDescription, so
			// SelectedValue reads and writes pick names.
			dropMedia.DataSource = pickset.tblPick;
			dropMedia.ValueMember = "PickName";
			dropMedia.DisplayMember = "PickDescription";
		}

		private void Trap_Change(object sender, EventArgs e)
		{
			SendFrameChanged();
		}

		protected override void OnActivate(Talritix.NTag.IMetaFrame frame)
		{
			mframe = (MediaFrame) frame;

			string standard = mframe.StandardName;
			// A null standard name selects the first row, which dropMedia_SelectedIndexChanged
			// maps back to null.
			if( standard == null )
			{
				dropMedia.SelectedIndex = 0;
			}
			else
			{
				dropMedia.SelectedValue = standard;
			}

			txtRefinement.Text = mframe.Refinement;
			
			// The handlers are attached only after the controls are filled, so loading a frame
			// neither writes back to it nor raises a frame-changed notice.
			dropMedia.SelectedIndexChanged += new EventHandler(dropMedia_SelectedIndexChanged);
			txtRefinement.TextChanged += new EventHandler(txtRefinement_TextChanged);
		}


		protected override void OnDeactivate()
		{
			// A new delegate for the same method and instance compares equal, so this removes the
			// handler added in OnActivate.
			dropMedia.SelectedIndexChanged -= new EventHandler(dropMedia_SelectedIndexChanged);
			txtRefinement.TextChanged -= new EventHandler(txtRefinement_TextChanged);
		}


		private void dropMedia_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 stands for no standard, which mirrors OnActivate.
			if( dropMedia.SelectedIndex == 0 )
			{
				mframe.StandardName = null;
			}
			else
			{
				// Use the row object directly is its is easier.
				Talritix.NTag.PickDS.tblPickRow row = (((DataRowView)dropMedia.SelectedItem).Row) as Talritix.NTag.PickDS.tblPickRow;
				mframe.StandardName = row.PickName;
			}

			SendFrameChanged();
		}


		private void txtRefinement_TextChanged(object sender, EventArgs e)
		{
			mframe.Refinement = GetBoxText(txtRefinement);
			SendFrameChanged();
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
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
			this.panelMediaOuter = new System.Windows.Forms.Panel();
			this.labelMediaDesc2 = new System.Windows.Forms.Label();
			this.labelMediaDesc1 = new System.Windows.Forms.Label();
			this.dropMedia = new System.Windows.Forms.ComboBox();
			this.txtRefinement = new System.Windows.Forms.TextBox();
			this.panelMediaOuter.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMediaOuter
			// 
			this.panelMediaOuter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelMediaOuter.Controls.Add(this.labelMediaDesc2);
			this.panelMediaOuter.Controls.Add(this.labelMediaDesc1);
			this.panelMediaOuter.Controls.Add(this.dropMedia);
			this.panelMediaOuter.Controls.Add(this.txtRefinement);
			this.panelMediaOuter.Location = new System.Drawing.Point(10, 10);
			this.panelMediaOuter.Name = "panelMediaOuter";
			this.panelMediaOuter.Size = new System.Drawing.Size(310, 115);
			this.panelMediaOuter.TabIndex = 0;
			// 
			// labelMediaDesc2
			// 
			this.labelMediaDesc2.Location = new System.Drawing.Point(10, 55);
			this.labelMediaDesc2.Name = "labelMediaDesc2";
			this.labelMediaDesc2.Size = new System.Drawing.Size(75, 20);
			this.labelMediaDesc2.TabIndex = 31;
			this.labelMediaDesc2.Text = "Refinement";
			this.labelMediaDesc2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelMediaDesc1
			// 
			this.labelMediaDesc1.Location = new System.Drawing.Point(10, 5);
			this.labelMediaDesc1.Name = "labelMediaDesc1";
			this.labelMediaDesc1.Size = new System.Drawing.Size(75, 20);
			this.labelMediaDesc1.TabIndex = 31;
			this.labelMediaDesc1.Text = "Media";
			this.labelMediaDesc1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dropMedia
			// 
			this.dropMedia.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dropMedia.FormattingEnabled = true;
			this.dropMedia.Location = new System.Drawing.Point(10, 25);
			this.dropMedia.Name = "dropMedia";
			this.dropMedia.Size = new System.Drawing.Size(185, 21);
			this.dropMedia.TabIndex = 30;
			// 
			// txtRefinement
			// 
			this.txtRefinement.Location = new System.Drawing.Point(10, 75);
			this.txtRefinement.Name = "txtRefinement";
			this.txtRefinement.Size = new System.Drawing.Size(285, 20);
			this.txtRefinement.TabIndex = 6;
			// 
			// MediaFrameEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelMediaOuter);
			this.Name = "MediaFrameEditor";
			this.Size = new System.Drawing.Size(335, 139);
			this.panelMediaOuter.ResumeLayout(false);
			this.panelMediaOuter.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
