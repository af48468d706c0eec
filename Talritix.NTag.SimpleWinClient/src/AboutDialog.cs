/*
 * Shows a fixed-size about box filled from the running assembly's product and description
 * attributes and its version. The constructor builds the controls first, then sets their text. The
 * one OK button serves as both accept and cancel button, so Enter and Escape both close it with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Talritix.NTag.SimpleWinClient
{
    /// <summary>
    /// A plain about box showing the program's name, version and description.
    /// </summary>
    public class AboutDialog : Form
    {
        private Label labelProduct;
        private Label labelVersion;
        private Label labelDescription;
        private Button btnOK;

        public AboutDialog()
        {
            // This must run first, because the labels are only created inside InitializeComponent.
            InitializeComponent();
            Assembly asm = typeof(AboutDialog).Assembly;
            AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyProductAttribute));
            AssemblyDescriptionAttribute desc = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyDescriptionAttribute));
            Text = string.Format("About {0}", product.Product);
            labelProduct.Text = product.Product;
            labelVersion.Text = string.Format("Version {0}", asm.GetName().Version);
            // A missing description attribute leaves this label empty.
            labelDescription.Text = desc == null ? string.Empty : desc.Description;
        }

        private void InitializeComponent()
        {
            this.labelProduct = new Label();
            this.labelVersion = new Label();
            this.labelDescription = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // labelProduct
            // 
            this.labelProduct.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.labelProduct.Location = new Point(12, 12);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new Size(320, 24);
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new Point(12, 42);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(320, 18);
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new Point(12, 66);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new Size(320, 36);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(257, 110);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            // 
            // AboutDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(344, 145);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
