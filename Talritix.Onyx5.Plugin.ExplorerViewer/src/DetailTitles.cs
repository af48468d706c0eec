/*
 * Fills a four-column list (ID, Title, Album, File) with one row for each OpenID held by a
 * selected artist node, looking up each id in the scan result's tblOpen table.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Talritix.Onyx5.UICommon;
using Talritix.Onyx5.Export;
using static Talritix.Onyx5.Export.OpenDS;

namespace Talritix.Onyx5.Plugin.ExplorerViewer
{
    public class DetailTitles : DetailBase
    {
        private NodeDataItem ndi;
        private ScanResultSet result;

        private System.Windows.Forms.ListView lvTitles;
        private System.Windows.Forms.ColumnHeader colheadTitle;
        private System.Windows.Forms.ColumnHeader colheadID;
        private System.Windows.Forms.ColumnHeader colheadAlbum;
        private System.Windows.Forms.ColumnHeader colheadFile;
        private System.ComponentModel.IContainer components = null;

        public DetailTitles()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the list contents on every call, so an artist with three ids gets exactly three
        /// rows, in the order of ndi.Ids. A null title tag shows as "(No Title)" and a null album
        /// tag as empty text.
        /// </summary>
        public void ListTitles(NodeDataItem ndi, ScanResultSet result)
        {
            this.ndi=ndi;
            this.result=result;

            lvTitles.BeginUpdate();
            lvTitles.Items.Clear();
            for(int c=0;c<ndi.Ids.Length;c++)
            {
                string id=ndi.Ids[c].ToString();

                // Each id must exist in tblOpen, because the returned row is used without a null
                // check.
                tblOpenRow row=result.Scanset.tblOpen.FindByOpenID(ndi.Ids[c]);

                string title=row.IsTagTitleNull() ? "(No Title)" : row.TagTitle;
                string album=row.IsTagAlbumNull() ? "" : row.TagAlbum;

                // The cell order must match the column order set in InitializeComponent: ID,
                // Title, Album, File.
                ListViewItem item=new ListViewItem(new string[] {id, title, album, row.FileName });
                lvTitles.Items.Add(item);
            }
            // Column widths are recalculated after the list is filled and before EndUpdate lets it
            // repaint.
            GuiUtils.SetListViewAutoWidths(lvTitles);
            lvTitles.EndUpdate();
            
        }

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
            this.lvTitles = new System.Windows.Forms.ListView();
            this.colheadID = new System.Windows.Forms.ColumnHeader();
            this.colheadTitle = new System.Windows.Forms.ColumnHeader();
            this.colheadAlbum = new System.Windows.Forms.ColumnHeader();
            this.colheadFile = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lvTitles
            // 
            this.lvTitles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colheadID,
            this.colheadTitle,
            this.colheadAlbum,
            this.colheadFile});
            this.lvTitles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvTitles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvTitles.HideSelection = false;
            this.lvTitles.Location = new System.Drawing.Point(0, 0);
            this.lvTitles.Name = "lvTitles";
            this.lvTitles.Size = new System.Drawing.Size(556, 448);
            this.lvTitles.TabIndex = 0;
            this.lvTitles.UseCompatibleStateImageBehavior = false;
            this.lvTitles.View = System.Windows.Forms.View.Details;
            // 
            // colheadID
            // 
            this.colheadID.Text = "ID";
            // 
            // colheadTitle
            // 
            this.colheadTitle.Text = "Title";
            this.colheadTitle.Width = 200;
            // 
            // colheadAlbum
            // 
            this.colheadAlbum.Text = "Album";
            this.colheadAlbum.Width = 200;
            // 
            // colheadFile
            // 
            this.colheadFile.Text = "File";
            this.colheadFile.Width = 200;
            // 
            // DetailTitles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvTitles);
            this.Name = "DetailTitles";
            this.Size = new System.Drawing.Size(556, 448);
            this.ResumeLayout(false);

        }
    }
}
