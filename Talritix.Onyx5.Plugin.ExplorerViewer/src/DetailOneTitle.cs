/*
 * Detail panel with one text box at the top left of a sunken panel that fills the control; the
 * viewer shows it when a single title node is selected.
 */
using System.Windows.Forms;

namespace Talritix.Onyx5.Plugin.ExplorerViewer
{
    public class DetailOneTitle : DetailBase
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Panel panelOneBack;

        public DetailOneTitle()
        {
            InitializeComponent();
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
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panelOneBack = new System.Windows.Forms.Panel();
            this.panelOneBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(10, 10);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(155, 20);
            this.textBox1.TabIndex = 0;
            // 
            // panelOneBack
            // 
            this.panelOneBack.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelOneBack.Controls.Add(this.textBox1);
            this.panelOneBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOneBack.Location = new System.Drawing.Point(0, 0);
            this.panelOneBack.Name = "panelOneBack";
            this.panelOneBack.Size = new System.Drawing.Size(452, 459);
            this.panelOneBack.TabIndex = 1;
            // 
            // DetailOneTitle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelOneBack);
            this.Name = "DetailOneTitle";
            this.Size = new System.Drawing.Size(452, 459);
            this.panelOneBack.ResumeLayout(false);
            this.panelOneBack.PerformLayout();
            this.ResumeLayout(false);
            

        }
        /// <summary>
        /// This is a separate field from the base class's private one and is never assigned, so
        /// Dispose here only passes the call on to the base.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
