/*
 * Edits a genres frame through two list boxes fed by one genre pick table: one shows rows flagged
 * selected, the other the rest, both sorted by name. OnStartup must run before OnActivate, since
 * it builds the table and views that OnActivate and every handler use. OnActivate loads the
 * frame's genre numbers into the row flags and the remix and cover boxes. Each user action then
 * changes the row flag and the frame together and raises FrameChanged through the base class.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Talritix.NTag;
using System.Data;
using System;

namespace Talritix.NTag.FramesManager
{
	[FrameEditor(FrameID.Genre)]
	public class GenresFrameEditor : FrameEditorBase
	{
		
		
		public GenresFrameEditor()
		{
			InitializeComponent();
		}




		#region FrameEditorBase Overrides
		protected override void OnStartup()
		{
			// Both views filter a single table on GenreSelected, so flipping that flag moves a row
			// from one list to the other.
			ds = Genres.GetGenrePickSet(false, false);
			
			viewSel = new DataView(ds.tblPick);
			viewAvail = new DataView(ds.tblPick);
			// Builds "GenreSelected = True" or "= False", matching the boolean literals that
			// DataView filters accept.
			viewSel.RowFilter = "GenreSelected = " + Boolean.TrueString;
			viewSel.Sort = "GenreName ASC";
			viewAvail.RowFilter = "GenreSelected = " + Boolean.FalseString;
			viewAvail.Sort = "GenreName ASC";
			
			lbSel.DataSource = viewSel; 
			lbSel.ValueMember = "GenreNumber"; 
			lbSel.DisplayMember = "GenreName";
			lbAvail.DataSource = viewAvail; 
			lbAvail.ValueMember = "GenreNumber"; 
			lbAvail.DisplayMember = "GenreName";
		}
		
		protected override void OnActivate(IMetaFrame frame)
		{
			// The cast throws if the frame passed in is not a GenresFrame.
			gframe = (GenresFrame)frame;
			int[] frame_genres = gframe.Genres;
			
			// While activating, the handlers that write back and send FrameChanged do nothing, so
			// loading the frame leaves it as it is. The previous frame's marks and genres go first.
			activating = true;
			textRefine.Text = gframe.Refinement;
			chkRemix.Checked = false;
			chkCover.Checked = false;
			for( int j = 0; j < ds.tblPick.Count; ++j)
				ds.tblPick[j].GenreSelected = false;
			ds.tblPick.AcceptChanges();
			
			// The remix and cover marks are shown only through the two check boxes, so they are
			// tested before the list search.
			for( int i = 0; i < frame_genres.Length; ++i)
			{
				// special case: some files have remix mark in addition to the real genre.
				if( frame_genres[i] == (int)GenreID.RX )
					chkRemix.Checked = true;
				
				// special case: some files have cover mark in addition to the real genre.
				else if( frame_genres[i] == (int)GenreID.CR )
					chkCover.Checked = true;
				
				else
				{
					// locate in available list. If found mark as selected.
					for( int j = 0; j < ds.tblPick.Count; ++j)
					{
						// Every row is scanned with no early exit, so a genre number listed twice
						// in the frame just sets the same flag again.
						GenrePickDS.tblPickRow row = ds.tblPick[j];
						if( row.GenreNumber == frame_genres[i] )
						{
							row.GenreSelected = true;
							// AcceptChanges commits the flag so the row is not left with a pending
							// change.
							row.AcceptChanges();
						}
					}
					// if not listed in available list linear search; not found do nothing
				}
			}
			activating = false;
			
			// Button state and list counts are refreshed only after all flags are set, because the
			// views' contents changed during loading.
			SetControls();
			SetTitles();
		}
		#endregion


		

		#region Control Events
		
		void textRefine_TextChanged(object sender, EventArgs e)
		{
			if( activating ) return;
			// An empty box clears the refinement to null rather than storing an empty string.
			gframe.Refinement = String.IsNullOrEmpty(textRefine.Text) ? null : textRefine.Text;
			FrameChange();
		}

		void chkRemix_CheckedChanged(object sender, EventArgs e)
		{
			if( activating ) return;
			// These marks go straight into the frame; no table row changes, because they are not
			// in either list.
			if( chkRemix.Checked )
				gframe.AddGenre(GenreID.RX);
			else
				gframe.DeleteGenre(GenreID.RX);
			
			FrameChange();
		}

		
		void chkCover_CheckedChanged(object sender, EventArgs e)
		{
			if( activating ) return;
			if( chkCover.Checked )
				gframe.AddGenre(GenreID.CR);
			else
				gframe.DeleteGenre(GenreID.CR);
			
			FrameChange();
		}
		
		
		
		void btnSel_Click(object sender, EventArgs e)
		{
			DoSelect();
		}
		
		void btnUnsel_Click(object sender, EventArgs e)
		{
			DoUnselect();
		}
		
		void lbSel_DoubleClick(object sender, EventArgs e)
		{
			DoUnselect();
		}
		
		void lbAvail_DoubleClick(object sender, EventArgs e)
		{
			DoSelect();
		}
		
		#endregion
		
		
		
		#region Private
		
		void DoSelect()
		{
			// Nothing is selected when the list is empty.
			if( lbAvail.SelectedValue == null ) return;
			// The cast needs the GenreNumber column to hold int values, since it is the list's
			// ValueMember.
			int pickValue = (int)lbAvail.SelectedValue;
			GenrePickDS.tblPickRow row = ds.tblPick.FindByGenreNumber(pickValue);
			if( row == null ) return;
				
			// Setting the flag moves the row out of the Available view and into the Selected view,
			// because each view filters on it.
			row.GenreSelected = true;
			row.AcceptChanges();
			
			// The row flag and the frame are updated together so the lists and the frame stay in
			// step.
			gframe.AddGenre(pickValue);
			FrameChange();
			SetControls();
			SetTitles();
		}


		void DoUnselect()
		{
			if( lbSel.SelectedValue == null ) return;
			// Mirror of DoSelect: clearing the flag moves the row back to the Available view, and
			// the genre is removed from the frame.
			int pickValue = (int)lbSel.SelectedValue;
			GenrePickDS.tblPickRow row = ds.tblPick.FindByGenreNumber(pickValue);
			if( row == null ) return;
				
			row.GenreSelected = false;
			row.AcceptChanges();
			
			gframe.DeleteGenre(pickValue);
			FrameChange();
			SetControls();
			SetTitles();
		}



		private void SetControls()
		{
			// Buttons are enabled only while their source list has a selection.
			btnSel.Enabled = lbAvail.SelectedIndex >= 0;
			// These are rechecked after each move, since the moved row leaves the list it was
			// selected in.
			btnUnsel.Enabled = lbSel.SelectedIndex >= 0;
		}
		
		
		private void FrameChange()
		{
			SendFrameChanged();
		}
	
	
		private void SetTitles()
		{
			// The counts come from the filtered views, so they reflect the current split between
			// the two lists.
			labelSelTitle.Text = String.Format("Selected Genres [{0}]", lbSel.Items.Count);
			// Items.Count is read from the bound views, so it follows the current filter.
			labelAvailTitle.Text = String.Format("Available Genres [{0}]", lbAvail.Items.Count);
		}

		#endregion
	




		#region Windows Forms Designer Code
		
		/// <summary>
		/// Frame being edited; set in OnActivate and changed by every handler.
		/// </summary>
		GenresFrame gframe;
		/// <summary>
		/// True only while OnActivate loads the frame, so the handlers skip write-back.
		/// </summary>
		bool activating;
		/// <summary>
		/// Built once in OnStartup and reused for every activation; only its flags are reset.
		/// </summary>
		GenrePickDS ds;
		DataView viewSel;
		DataView viewAvail;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label labelAvailTitle;
		private System.Windows.Forms.ListBox lbSel;
		private System.Windows.Forms.Label labelSelTitle;
		private System.Windows.Forms.ListBox lbAvail;
		private System.Windows.Forms.Panel panelbtns;
		private System.Windows.Forms.Button btnUnsel;
		private System.Windows.Forms.Button btnSel;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.TextBox textRefine;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkCover;
		private System.Windows.Forms.CheckBox chkRemix;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components = null;
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// The lists sit in the outer columns of a three-column table: btnSel ("&lt;") moves a
		/// genre from the right Available list into the left Selected list, and btnUnsel ("&gt;")
		/// moves it back.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.labelAvailTitle = new System.Windows.Forms.Label();
			this.lbSel = new System.Windows.Forms.ListBox();
			this.labelSelTitle = new System.Windows.Forms.Label();
			this.lbAvail = new System.Windows.Forms.ListBox();
			this.panelbtns = new System.Windows.Forms.Panel();
			this.btnUnsel = new System.Windows.Forms.Button();
			this.btnSel = new System.Windows.Forms.Button();
			this.panel3 = new System.Windows.Forms.Panel();
			this.chkCover = new System.Windows.Forms.CheckBox();
			this.chkRemix = new System.Windows.Forms.CheckBox();
			this.textRefine = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panelbtns.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
									| System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.tableLayoutPanel1);
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Location = new System.Drawing.Point(10, 10);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(526, 500);
			this.panel2.TabIndex = 0;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.labelAvailTitle, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.lbSel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelSelTitle, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.lbAvail, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.panelbtns, 1, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 65);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(524, 433);
			this.tableLayoutPanel1.TabIndex = 1;
			// 
			// labelAvailTitle
			// 
			this.labelAvailTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelAvailTitle.Location = new System.Drawing.Point(282, 0);
			this.labelAvailTitle.Name = "labelAvailTitle";
			this.labelAvailTitle.Size = new System.Drawing.Size(239, 20);
			this.labelAvailTitle.TabIndex = 3;
			this.labelAvailTitle.Text = "Available Genres";
			this.labelAvailTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbSel
			// 
			this.lbSel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbSel.FormattingEnabled = true;
			this.lbSel.IntegralHeight = false;
			this.lbSel.Location = new System.Drawing.Point(3, 23);
			this.lbSel.Name = "lbSel";
			this.lbSel.Size = new System.Drawing.Size(238, 407);
			this.lbSel.TabIndex = 1;
			this.lbSel.DoubleClick += new System.EventHandler(this.lbSel_DoubleClick);
			// 
			// labelSelTitle
			// 
			this.labelSelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelSelTitle.Location = new System.Drawing.Point(3, 0);
			this.labelSelTitle.Name = "labelSelTitle";
			this.labelSelTitle.Size = new System.Drawing.Size(238, 20);
			this.labelSelTitle.TabIndex = 0;
			this.labelSelTitle.Text = "Selected Genres";
			this.labelSelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbAvail
			// 
			this.lbAvail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbAvail.FormattingEnabled = true;
			this.lbAvail.IntegralHeight = false;
			this.lbAvail.Location = new System.Drawing.Point(282, 23);
			this.lbAvail.Name = "lbAvail";
			this.lbAvail.Size = new System.Drawing.Size(239, 407);
			this.lbAvail.TabIndex = 4;
			this.lbAvail.DoubleClick += new System.EventHandler(this.lbAvail_DoubleClick);
			// 
			// panelbtns
			// 
			this.panelbtns.Controls.Add(this.btnUnsel);
			this.panelbtns.Controls.Add(this.btnSel);
			this.panelbtns.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelbtns.Location = new System.Drawing.Point(244, 20);
			this.panelbtns.Margin = new System.Windows.Forms.Padding(0);
			this.panelbtns.Name = "panelbtns";
			this.panelbtns.Size = new System.Drawing.Size(35, 413);
			this.panelbtns.TabIndex = 2;
			// 
			// btnUnsel
			// 
			this.btnUnsel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnUnsel.Location = new System.Drawing.Point(5, 211);
			this.btnUnsel.Name = "btnUnsel";
			this.btnUnsel.Size = new System.Drawing.Size(25, 25);
			this.btnUnsel.TabIndex = 1;
			this.btnUnsel.Text = ">";
			this.btnUnsel.UseVisualStyleBackColor = true;
			this.btnUnsel.Click += new System.EventHandler(this.btnUnsel_Click);
			// 
			// btnSel
			// 
			this.btnSel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnSel.Location = new System.Drawing.Point(5, 176);
			this.btnSel.Name = "btnSel";
			this.btnSel.Size = new System.Drawing.Size(25, 25);
			this.btnSel.TabIndex = 0;
			this.btnSel.Text = "<";
			this.btnSel.UseVisualStyleBackColor = true;
			this.btnSel.Click += new System.EventHandler(this.btnSel_Click);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.chkCover);
			this.panel3.Controls.Add(this.chkRemix);
			this.panel3.Controls.Add(this.textRefine);
			this.panel3.Controls.Add(this.label1);
			this.panel3.Controls.Add(this.label2);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Margin = new System.Windows.Forms.Padding(0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(524, 65);
			this.panel3.TabIndex = 0;
			// 
			// chkCover
			// 
			this.chkCover.AutoSize = true;
			this.chkCover.Location = new System.Drawing.Point(215, 40);
			this.chkCover.Name = "chkCover";
			this.chkCover.Size = new System.Drawing.Size(54, 17);
			this.chkCover.TabIndex = 4;
			this.chkCover.Text = "Cover";
			this.chkCover.UseVisualStyleBackColor = true;
			this.chkCover.CheckedChanged += new System.EventHandler(this.chkCover_CheckedChanged);
			// 
			// chkRemix
			// 
			this.chkRemix.AutoSize = true;
			this.chkRemix.Location = new System.Drawing.Point(145, 40);
			this.chkRemix.Name = "chkRemix";
			this.chkRemix.Size = new System.Drawing.Size(55, 17);
			this.chkRemix.TabIndex = 3;
			this.chkRemix.Text = "Remix";
			this.chkRemix.UseVisualStyleBackColor = true;
			this.chkRemix.CheckedChanged += new System.EventHandler(this.chkRemix_CheckedChanged);
			// 
			// textRefine
			// 
			this.textRefine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.textRefine.Location = new System.Drawing.Point(145, 10);
			this.textRefine.Name = "textRefine";
			this.textRefine.Size = new System.Drawing.Size(356, 20);
			this.textRefine.TabIndex = 1;
			this.textRefine.TextChanged += new System.EventHandler(this.textRefine_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 20);
			this.label2.TabIndex = 0;
			this.label2.Text = "Refinement Comment";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 35);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 20);
			this.label1.TabIndex = 2;
			this.label1.Text = "Special Genres";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// GenresFrameEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel2);
			this.Name = "GenresFrameEditor";
			this.Size = new System.Drawing.Size(550, 521);
			this.panel2.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.panelbtns.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion


	}
}
