/*
 * Serves as the shared base type for the explorer's detail panels and sets font-based scaling and
 * a default size, so the viewer can hold all of them in one array and switch their visibility.
 */
using System.Windows.Forms;

namespace Talritix.Onyx5.Plugin.ExplorerViewer
{
    public class DetailBase : Talritix.Onyx5.Export.BaseControl
    {
        private System.ComponentModel.IContainer components = null;

        public DetailBase()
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
            this.SuspendLayout();
            // 
            // DetailBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DetailBase";
            this.Size = new System.Drawing.Size(323, 331);
            this.ResumeLayout(false);

        }
  
    }
}
