namespace UI
{
    partial class FormMediaPreview
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.ToolTip toolTip1;
        public BL.WebBrowserEx webBrowser;
        private DevExpress.XtraBars.BarManager barManager1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMediaPreview));
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.webBrowser = new BL.WebBrowserEx();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.BackColor = System.Drawing.Color.Black;
            this.pictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.pictureBox.Location = new System.Drawing.Point(9, 9);
            this.pictureBox.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(100, 100);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox.TabIndex = 1;
            this.pictureBox.TabStop = false;
            this.pictureBox.Visible = false;
            this.pictureBox.LocationChanged += new System.EventHandler(this.PropertyChanged);
            this.pictureBox.SizeChanged += new System.EventHandler(this.PictureBox1_SizeChanged);
            this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox1_MouseDown);
            this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureBox1_MouseMove);
            this.pictureBox.Resize += new System.EventHandler(this.PictureBox1_Resize);
            // 
            // webBrowser
            // 
            this.webBrowser.Location = new System.Drawing.Point(113, 9);
            this.webBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.ScrollBarsEnabled = false;
            this.webBrowser.Size = new System.Drawing.Size(110, 100);
            this.webBrowser.TabIndex = 3;
            this.webBrowser.TabStop = false;
            this.webBrowser.Visible = false;
            this.webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.WebBrowser_Navigated);
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.AutoSaveInRegistry = true;
            this.barManager1.DockingEnabled = false;
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // FormMediaPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(257, 239);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.pictureBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.LookAndFeel.SkinName = "Money Twins";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMediaPreview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Media preview";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPicturePreview_FormClosing);
            this.Load += new System.EventHandler(this.FormMediaPreview_Load);
            this.SizeChanged += new System.EventHandler(this.PropertyChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPicturePreview_KeyDown);
            this.Resize += new System.EventHandler(this.FormPicturePreview_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
