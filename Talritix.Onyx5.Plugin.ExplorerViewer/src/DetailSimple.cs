/*
 * Detail panel with one auto-sized label inside a sunken panel that fills the control; the viewer
 * sets its message through Information for root and group nodes.
 */
using System.Windows.Forms;

namespace Talritix.Onyx5.Plugin.ExplorerViewer
{
    public class DetailSimple : DetailBase
    {
        private System.Windows.Forms.Panel panelSimpleBack;
        private System.Windows.Forms.Label labelInfo;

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
            this.panelSimpleBack = new System.Windows.Forms.Panel();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelSimpleBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSimpleBack
            // 
            this.panelSimpleBack.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelSimpleBack.Controls.Add(this.labelInfo);
            this.panelSimpleBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSimpleBack.Location = new System.Drawing.Point(0, 0);
            this.panelSimpleBack.Name = "panelSimpleBack";
            this.panelSimpleBack.Size = new System.Drawing.Size(487, 500);
            this.panelSimpleBack.TabIndex = 0;
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Location = new System.Drawing.Point(10, 10);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(58, 13);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "information";
            // 
            // DetailSimple
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSimpleBack);
            this.Name = "DetailSimple";
            this.Size = new System.Drawing.Size(487, 500);
            this.panelSimpleBack.ResumeLayout(false);
            this.panelSimpleBack.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// This is a separate field from the base class's private one and is never assigned, so
        /// Dispose here only passes the call on to the base.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public DetailSimple()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the label text directly, and because AutoSize is on the label grows to
        /// fit a long message.
        /// </summary>
        public string Information
        {
            get { return labelInfo.Text; }
            set { labelInfo.Text=value; }
        }
    }
}
