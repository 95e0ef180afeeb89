/*
 * Shows an about dialog: the constructor lays out a logo, four labels, a read-only description box
 * and one button, then fills the texts from attributes of the assembly running this code through
 * BL.Common.GetAssemblyAttribute.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BL.Enums;
using DevExpress.XtraEditors;
using MediaServerConstants;

namespace UI
{
    /// <summary>
    /// General program information, read from the attributes of this program's assembly.
    /// </summary>
    public class FormAbout : XtraForm
    {
        private IContainer components;
        private PictureBox pictureBoxLogo;
        private Label labelProduct;
        private Label labelVersion;
        private Label labelCopyright;
        private Label labelCompany;
        private TextBox textBoxDescription;
        private SimpleButton buttonOK;

        public FormAbout()
        {
            InitializeComponent();
            // GetExecutingAssembly gives the assembly that contains this form, so the texts
            // describe this program's own build and not a caller's.
            var assembly = Assembly.GetExecutingAssembly();
            Text = "About " + BL.Common.GetAssemblyAttribute(assembly, AssemblyAttribute.Title, Constants.ApplicationName);
            labelProduct.Text = BL.Common.GetAssemblyAttribute(assembly, AssemblyAttribute.Product, Constants.ProductName);
            // The "Version " prefix is added to whatever the call returns.
            labelVersion.Text = "Version " + BL.Common.GetAssemblyAttribute(assembly, AssemblyAttribute.Version, "");
            labelCopyright.Text = BL.Common.GetAssemblyAttribute(assembly, AssemblyAttribute.Copyright, "");
            labelCompany.Text = BL.Common.GetAssemblyAttribute(assembly, AssemblyAttribute.Company, Constants.Manufacturer);
            textBoxDescription.Text = BL.Common.GetAssemblyAttribute(assembly, AssemblyAttribute.Description, "");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK is both the accept and the cancel button, so Enter and Esc both close the dialog with
        /// DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            pictureBoxLogo = new PictureBox();
            labelProduct = new Label();
            labelVersion = new Label();
            labelCopyright = new Label();
            labelCompany = new Label();
            textBoxDescription = new TextBox();
            buttonOK = new SimpleButton();
            ((ISupportInitialize)pictureBoxLogo).BeginInit();
            SuspendLayout();
            //
            // pictureBoxLogo
            //
            pictureBoxLogo.Image = global::UI.Properties.Resources.Cylerio;
            pictureBoxLogo.Location = new Point(12, 12);
            pictureBoxLogo.Name = "pictureBoxLogo";
            pictureBoxLogo.Size = new Size(96, 96);
            pictureBoxLogo.SizeMode = PictureBoxSizeMode.Zoom;
            //
            // labels
            //
            labelProduct.AutoSize = true;
            labelProduct.Location = new Point(120, 12);
            labelProduct.Name = "labelProduct";
            labelVersion.AutoSize = true;
            labelVersion.Location = new Point(120, 36);
            labelVersion.Name = "labelVersion";
            labelCopyright.AutoSize = true;
            labelCopyright.Location = new Point(120, 60);
            labelCopyright.Name = "labelCopyright";
            labelCompany.AutoSize = true;
            labelCompany.Location = new Point(120, 84);
            labelCompany.Name = "labelCompany";
            //
            // textBoxDescription
            //
            textBoxDescription.Location = new Point(120, 108);
            textBoxDescription.Multiline = true;
            textBoxDescription.Name = "textBoxDescription";
            textBoxDescription.ReadOnly = true;
            textBoxDescription.ScrollBars = ScrollBars.Vertical;
            textBoxDescription.Size = new Size(300, 100);
            textBoxDescription.TabStop = false;
            //
            // buttonOK
            //
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(345, 218);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "OK";
            //
            // FormAbout
            //
            AcceptButton = buttonOK;
            CancelButton = buttonOK;
            ClientSize = new Size(432, 253);
            Controls.Add(pictureBoxLogo);
            Controls.Add(labelProduct);
            Controls.Add(labelVersion);
            Controls.Add(labelCopyright);
            Controls.Add(labelCompany);
            Controls.Add(textBoxDescription);
            Controls.Add(buttonOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormAbout";
            StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize)pictureBoxLogo).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
