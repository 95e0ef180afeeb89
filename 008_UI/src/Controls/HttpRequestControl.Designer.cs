namespace UI.Controls
{
    partial class HttpRequestControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.memoEditOAuth2Body = new DevExpress.XtraEditors.MemoEdit();
            this.textEditOAuth2Url = new DevExpress.XtraEditors.TextEdit();
            this.checkEditOAuth2Enabled = new DevExpress.XtraEditors.CheckEdit();
            this.memoEditBody = new DevExpress.XtraEditors.MemoEdit();
            this.lookUpEditVerb = new DevExpress.XtraEditors.LookUpEdit();
            this.memoEditHeaders = new DevExpress.XtraEditors.MemoEdit();
            this.textEditUrl = new DevExpress.XtraEditors.TextEdit();
            this.checkEditOAuth2GenerateNewToken = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemHeaders = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemUrl = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemVerb = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemBody = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemOAuth2Enabled = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemOAuth2Url = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemOAuth2Body = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemOAuth2GenerateNewToken = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditOAuth2Body.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditOAuth2Url.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOAuth2Enabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditBody.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditVerb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditHeaders.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOAuth2GenerateNewToken.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHeaders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemVerb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemBody)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemOAuth2Enabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemOAuth2Url)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemOAuth2Body)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemOAuth2GenerateNewToken)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.memoEditOAuth2Body);
            this.layoutControl1.Controls.Add(this.textEditOAuth2Url);
            this.layoutControl1.Controls.Add(this.checkEditOAuth2Enabled);
            this.layoutControl1.Controls.Add(this.memoEditBody);
            this.layoutControl1.Controls.Add(this.lookUpEditVerb);
            this.layoutControl1.Controls.Add(this.memoEditHeaders);
            this.layoutControl1.Controls.Add(this.textEditUrl);
            this.layoutControl1.Controls.Add(this.checkEditOAuth2GenerateNewToken);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Margin = new System.Windows.Forms.Padding(0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(632, 474);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // memoEditOAuth2Body
            // 
            this.memoEditOAuth2Body.Location = new System.Drawing.Point(101, 339);
            this.memoEditOAuth2Body.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.memoEditOAuth2Body.Name = "memoEditOAuth2Body";
            this.memoEditOAuth2Body.Size = new System.Drawing.Size(529, 133);
            this.memoEditOAuth2Body.StyleController = this.layoutControl1;
            this.memoEditOAuth2Body.TabIndex = 11;
            this.memoEditOAuth2Body.UseOptimizedRendering = true;
            // 
            // textEditOAuth2Url
            // 
            this.textEditOAuth2Url.Location = new System.Drawing.Point(101, 313);
            this.textEditOAuth2Url.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textEditOAuth2Url.Name = "textEditOAuth2Url";
            this.textEditOAuth2Url.Size = new System.Drawing.Size(529, 22);
            this.textEditOAuth2Url.StyleController = this.layoutControl1;
            this.textEditOAuth2Url.TabIndex = 10;
            // 
            // checkEditOAuth2Enabled
            // 
            this.checkEditOAuth2Enabled.Location = new System.Drawing.Point(101, 290);
            this.checkEditOAuth2Enabled.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.checkEditOAuth2Enabled.Name = "checkEditOAuth2Enabled";
            this.checkEditOAuth2Enabled.Properties.Caption = "";
            this.checkEditOAuth2Enabled.Size = new System.Drawing.Size(529, 19);
            this.checkEditOAuth2Enabled.StyleController = this.layoutControl1;
            this.checkEditOAuth2Enabled.TabIndex = 9;
            this.checkEditOAuth2Enabled.EditValueChanged += new System.EventHandler(this.checkEditOAuth2Enabled_EditValueChanged);
            // 
            // memoEditBody
            // 
            this.memoEditBody.Location = new System.Drawing.Point(101, 170);
            this.memoEditBody.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.memoEditBody.Name = "memoEditBody";
            this.memoEditBody.Size = new System.Drawing.Size(529, 116);
            this.memoEditBody.StyleController = this.layoutControl1;
            this.memoEditBody.TabIndex = 8;
            this.memoEditBody.UseOptimizedRendering = true;
            // 
            // lookUpEditVerb
            // 
            this.lookUpEditVerb.EditValue = "";
            this.lookUpEditVerb.Location = new System.Drawing.Point(101, 28);
            this.lookUpEditVerb.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lookUpEditVerb.Name = "lookUpEditVerb";
            this.lookUpEditVerb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lookUpEditVerb.Properties.ShowFooter = false;
            this.lookUpEditVerb.Properties.ShowHeader = false;
            this.lookUpEditVerb.Size = new System.Drawing.Size(529, 22);
            this.lookUpEditVerb.StyleController = this.layoutControl1;
            this.lookUpEditVerb.TabIndex = 7;
            // 
            // memoEditHeaders
            // 
            this.memoEditHeaders.Location = new System.Drawing.Point(101, 54);
            this.memoEditHeaders.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.memoEditHeaders.Name = "memoEditHeaders";
            this.memoEditHeaders.Size = new System.Drawing.Size(529, 112);
            this.memoEditHeaders.StyleController = this.layoutControl1;
            this.memoEditHeaders.TabIndex = 6;
            this.memoEditHeaders.UseOptimizedRendering = true;
            // 
            // textEditUrl
            // 
            this.textEditUrl.Location = new System.Drawing.Point(101, 2);
            this.textEditUrl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textEditUrl.Name = "textEditUrl";
            this.textEditUrl.Size = new System.Drawing.Size(529, 22);
            this.textEditUrl.StyleController = this.layoutControl1;
            this.textEditUrl.TabIndex = 5;
            // 
            // checkEditOAuth2GenerateNewToken
            // 
            this.checkEditOAuth2GenerateNewToken.Location = new System.Drawing.Point(101, 476);
            this.checkEditOAuth2GenerateNewToken.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.checkEditOAuth2GenerateNewToken.Name = "checkEditOAuth2GenerateNewToken";
            this.checkEditOAuth2GenerateNewToken.Properties.Caption = "";
            this.checkEditOAuth2GenerateNewToken.Size = new System.Drawing.Size(529, 19);
            this.checkEditOAuth2GenerateNewToken.StyleController = this.layoutControl1;
            this.checkEditOAuth2GenerateNewToken.TabIndex = 10;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemHeaders,
            this.layoutControlItemUrl,
            this.layoutControlItemVerb,
            this.layoutControlItemBody,
            this.layoutControlItemOAuth2Enabled,
            this.layoutControlItemOAuth2Url,
            this.layoutControlItemOAuth2Body,
            this.layoutControlItemOAuth2GenerateNewToken});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(632, 497);
            this.layoutControlGroup1.Text = "layoutControlGroup1";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItemHeaders
            // 
            this.layoutControlItemHeaders.Control = this.memoEditHeaders;
            this.layoutControlItemHeaders.CustomizationFormText = "Headers:";
            this.layoutControlItemHeaders.Location = new System.Drawing.Point(0, 52);
            this.layoutControlItemHeaders.Name = "layoutControlItemHeaders";
            this.layoutControlItemHeaders.Size = new System.Drawing.Size(632, 116);
            this.layoutControlItemHeaders.Text = "Headers:";
            this.layoutControlItemHeaders.TextSize = new System.Drawing.Size(96, 16);
            // 
            // layoutControlItemUrl
            // 
            this.layoutControlItemUrl.Control = this.textEditUrl;
            this.layoutControlItemUrl.CustomizationFormText = "Url:";
            this.layoutControlItemUrl.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemUrl.Name = "layoutControlItemUrl";
            this.layoutControlItemUrl.Size = new System.Drawing.Size(632, 26);
            this.layoutControlItemUrl.Text = "Url:";
            this.layoutControlItemUrl.TextSize = new System.Drawing.Size(96, 16);
            // 
            // layoutControlItemVerb
            // 
            this.layoutControlItemVerb.Control = this.lookUpEditVerb;
            this.layoutControlItemVerb.CustomizationFormText = "Verb:";
            this.layoutControlItemVerb.Location = new System.Drawing.Point(0, 26);
            this.layoutControlItemVerb.Name = "layoutControlItemVerb";
            this.layoutControlItemVerb.Size = new System.Drawing.Size(632, 26);
            this.layoutControlItemVerb.Text = "Verb:";
            this.layoutControlItemVerb.TextSize = new System.Drawing.Size(96, 16);
            // 
            // layoutControlItemBody
            // 
            this.layoutControlItemBody.Control = this.memoEditBody;
            this.layoutControlItemBody.CustomizationFormText = "Body:";
            this.layoutControlItemBody.Location = new System.Drawing.Point(0, 168);
            this.layoutControlItemBody.Name = "layoutControlItemBody";
            this.layoutControlItemBody.Size = new System.Drawing.Size(632, 120);
            this.layoutControlItemBody.Text = "Body:";
            this.layoutControlItemBody.TextSize = new System.Drawing.Size(96, 16);
            // 
            // layoutControlItemOAuth2Enabled
            // 
            this.layoutControlItemOAuth2Enabled.Control = this.checkEditOAuth2Enabled;
            this.layoutControlItemOAuth2Enabled.CustomizationFormText = "OAuth2 Enabled:";
            this.layoutControlItemOAuth2Enabled.Location = new System.Drawing.Point(0, 288);
            this.layoutControlItemOAuth2Enabled.Name = "layoutControlItemOAuth2Enabled";
            this.layoutControlItemOAuth2Enabled.Size = new System.Drawing.Size(632, 23);
            this.layoutControlItemOAuth2Enabled.Text = "OAuth2 Enabled:";
            this.layoutControlItemOAuth2Enabled.TextSize = new System.Drawing.Size(96, 16);
            // 
            // layoutControlItemOAuth2Url
            // 
            this.layoutControlItemOAuth2Url.Control = this.textEditOAuth2Url;
            this.layoutControlItemOAuth2Url.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemOAuth2Url.Location = new System.Drawing.Point(0, 311);
            this.layoutControlItemOAuth2Url.Name = "layoutControlItemOAuth2Url";
            this.layoutControlItemOAuth2Url.Size = new System.Drawing.Size(632, 26);
            this.layoutControlItemOAuth2Url.Text = "OAuth2 Url:";
            this.layoutControlItemOAuth2Url.TextSize = new System.Drawing.Size(96, 16);
            this.layoutControlItemOAuth2Url.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItemOAuth2Body
            // 
            this.layoutControlItemOAuth2Body.Control = this.memoEditOAuth2Body;
            this.layoutControlItemOAuth2Body.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItemOAuth2Body.Location = new System.Drawing.Point(0, 337);
            this.layoutControlItemOAuth2Body.Name = "layoutControlItemOAuth2Body";
            this.layoutControlItemOAuth2Body.Size = new System.Drawing.Size(632, 137);
            this.layoutControlItemOAuth2Body.Text = "OAuth2 Body:";
            this.layoutControlItemOAuth2Body.TextSize = new System.Drawing.Size(96, 16);
            this.layoutControlItemOAuth2Body.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItemOAuth2GenerateNewToken
            // 
            this.layoutControlItemOAuth2GenerateNewToken.Control = this.checkEditOAuth2GenerateNewToken;
            this.layoutControlItemOAuth2GenerateNewToken.CustomizationFormText = "New token for each request:";
            this.layoutControlItemOAuth2GenerateNewToken.Location = new System.Drawing.Point(0, 474);
            this.layoutControlItemOAuth2GenerateNewToken.Name = "layoutControlItemOAuth2GenerateNewToken";
            this.layoutControlItemOAuth2GenerateNewToken.Size = new System.Drawing.Size(632, 23);
            this.layoutControlItemOAuth2GenerateNewToken.Text = "New token for each request:";
            this.layoutControlItemOAuth2GenerateNewToken.TextSize = new System.Drawing.Size(96, 16);
            this.layoutControlItemOAuth2GenerateNewToken.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // HttpRequestControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "HttpRequestControl";
            this.Size = new System.Drawing.Size(632, 497);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditOAuth2Body.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditOAuth2Url.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOAuth2Enabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditBody.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditVerb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditHeaders.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOAuth2GenerateNewToken.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHeaders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemVerb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemBody)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemOAuth2Enabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemOAuth2Url)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemOAuth2Body)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemOAuth2GenerateNewToken)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.MemoEdit memoEditHeaders;
        private DevExpress.XtraEditors.TextEdit textEditUrl;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHeaders;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemUrl;
        private DevExpress.XtraEditors.LookUpEdit lookUpEditVerb;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemVerb;
        private DevExpress.XtraEditors.MemoEdit memoEditBody;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemBody;
        private DevExpress.XtraEditors.MemoEdit memoEditOAuth2Body;
        private DevExpress.XtraEditors.TextEdit textEditOAuth2Url;
        private DevExpress.XtraEditors.CheckEdit checkEditOAuth2Enabled;
        private DevExpress.XtraEditors.CheckEdit checkEditOAuth2GenerateNewToken;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemOAuth2Enabled;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemOAuth2Url;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemOAuth2Body;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemOAuth2GenerateNewToken;
    }
}
