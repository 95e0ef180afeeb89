/*
 * Shows a dialog for managing stored Facebook accounts: it lists them and lets the user add, edit,
 * delete or test one. Add and Edit send a FacebookAccountInfo, carrying the app id and secret
 * given to the constructor, to MelbeVan.Common.CreateOrEditFacebookAccount. A new
 * DTO.FacebookAccount is saved through BL.FacebookAccount only when a non-blank access token comes
 * back. After each change the list is reloaded from BL, and selecting an item fills the read-only
 * expiry box. Window geometry is read from Settings in the constructor and written back on
 * closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DTO;
using MediaServerConstants;
using Cylerio.CommonLibrary.Extensions;
using MelbeVan;
using UI.Properties;

namespace UI
{
	public class FormFacebookSettings : XtraForm
	{
		/// <summary>
		/// The app id and secret are copied into every FacebookAccountInfo built for add, edit and
		/// test; they are never copied into the account DTO.
		/// </summary>
		private readonly string _facebookAppId;
		private readonly string _facebookAppSecret;

		private IContainer components;
		private SimpleButton buttonOK;
		private ToolTip toolTip1;
		private ListBox listBoxFacebookAccounts;
		private Label label1;
		private SimpleButton buttonAdd;
		private SimpleButton buttonDelete;
		private SimpleButton buttonTestAccount;
		private Label label2;
		private SimpleButton buttonEdit;
		private TextEdit textBoxExpires;

		public FormFacebookSettings(string facebookAppId, string facebookAppSecret)
		{
			InitializeComponent();
			// Runs after InitializeComponent, so the designer's size and controls already exist
			// when the saved geometry is applied.
			Common.GeometryFromString(Settings.Default.GeometryFormFacebookSettings, this);
			_facebookAppId = facebookAppId;
			_facebookAppSecret = facebookAppSecret;
			// The list is filled here in the constructor, before Load fires.
			RefreshListboxFacebookAccounts();
		}

		private void FormFacebookSettings_Load(object sender, EventArgs e)
		{
			// The check stops the prefix from being added twice; for example, "Facebook settings"
			// becomes ApplicationName + " - Facebook settings" only once.
			if (!Text.StartsWith(Constants.ApplicationName))
			{
				Text = Constants.ApplicationName + " - " + Text;
			}
		}

		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			using (new Common.WaitCursor(this))
			{
				var facebookAccountInfo = new MelbeVan.Common.FacebookAccountInfo
				{
					AppId = _facebookAppId,
					AppSecret = _facebookAppSecret
				};
				try
				{
					// The returned info replaces the local copy; a null or blank token means
					// nothing is saved and the list is left unchanged.
					facebookAccountInfo = MelbeVan.Common.CreateOrEditFacebookAccount(Constants.ApplicationName, facebookAccountInfo);
					if (!facebookAccountInfo.AccessToken.IsNullOrBlanc())
					{
						// No ID is set, so Save receives only the values that came back from the
						// dialog.
						var facebookAccount = new DTO.FacebookAccount
						{
							AccessToken = facebookAccountInfo.AccessToken,
							AccountName = facebookAccountInfo.AccountName,
							AccountExpires = facebookAccountInfo.AccountExpires,
							FacebookId = facebookAccountInfo.FacebookId
						};
						BL.FacebookAccount.Save(facebookAccount);
						RefreshListboxFacebookAccounts();
					}
				}
				catch (Exception ex)
				{
					XtraMessageBox.Show("Error creating Facebook account: " + ex.Message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void ButtonEdit_Click(object sender, EventArgs e)
		{
			using (new Common.WaitCursor(this))
			{
				var facebookAccount = listBoxFacebookAccounts.SelectedItem as FacebookAccount;
				if (facebookAccount == null)
				{
					XtraMessageBox.Show("Select a Facebook account first", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				var facebookAccountInfo = new MelbeVan.Common.FacebookAccountInfo
				{
					AppId = _facebookAppId,
					AppSecret = _facebookAppSecret,
					AccessToken = facebookAccount.AccessToken,
					AccountName = facebookAccount.AccountName,
					AccountExpires = facebookAccount.AccountExpires,
					FacebookId = facebookAccount.FacebookId
				};
				try
				{
					facebookAccountInfo = MelbeVan.Common.CreateOrEditFacebookAccount(Constants.ApplicationName, facebookAccountInfo);
					if (!facebookAccountInfo.AccessToken.IsNullOrBlanc())
					{
						// Replaces the selected object with a new DTO that takes no ID from the
						// selected item; which stored record Save changes is left to BL.
						facebookAccount = new DTO.FacebookAccount
						{
							AccessToken = facebookAccountInfo.AccessToken,
							AccountName = facebookAccountInfo.AccountName,
							AccountExpires = facebookAccountInfo.AccountExpires,
							FacebookId = facebookAccountInfo.FacebookId
						};
						BL.FacebookAccount.Save(facebookAccount);
						RefreshListboxFacebookAccounts();
					}
				}
				catch (Exception ex)
				{
					XtraMessageBox.Show("Error creating Facebook account: " + ex.Message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void ButtonDelete_Click(object sender, EventArgs e)
		{
			using (new Common.WaitCursor(this))
			{
				var facebookAccount = listBoxFacebookAccounts.SelectedItem as FacebookAccount;
				if (facebookAccount == null)
				{
					XtraMessageBox.Show("Select a Facebook account", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// A blank result adds "(Facebook account is not in use)" to the prompt; any other
				// text is shown as an example of jobs that use the account.
				var usageInfo = BL.FacebookAccount.GetUsageInfo(facebookAccount);
				if (XtraMessageBox.Show("Are you sure you want to delete this Facebook-account?" + Environment.NewLine + (usageInfo.IsNullOrBlanc() ? "(Facebook account is not in use)" : Environment.NewLine +
					"Attention: this account is still in use in one or more jobs, e.g.: " + usageInfo + Environment.NewLine + "It will be removed from these jobs and these jobs will be disabled."), Constants.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
				{
					// The second argument is true; the prompt tells the user that jobs using this
					// account will lose it and be disabled.
					BL.FacebookAccount.Delete(facebookAccount, true);
					XtraMessageBox.Show("Facebook account deleted", Constants.ApplicationName, MessageBoxButtons.OK);
				}
				// The list is reloaded whether or not the user confirmed.
				RefreshListboxFacebookAccounts();
			}
		}

		private void ButtonTestAccount_Click(object sender, EventArgs e)
		{
			using (new Common.WaitCursor(this))
			{
				var facebookAccount = listBoxFacebookAccounts.SelectedItem as FacebookAccount;
				if (facebookAccount == null)
				{
					XtraMessageBox.Show("Select a Facebook account", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				XtraMessageBox.Show(TestFacebookAccount(facebookAccount), Constants.ApplicationName, MessageBoxButtons.OK);
			}
		}

		private void FormFacebookSettings_FormClosing(object sender, FormClosingEventArgs e)
		{
			Settings.Default.GeometryFormFacebookSettings = Common.GeometryToString(this);
			Settings.Default.Save();
		}

		private void ListBoxFacebookAccounts_DoubleClick(object sender, EventArgs e)
		{
			using (new Common.WaitCursor(this))
			{
				var facebookAccount = listBoxFacebookAccounts.SelectedItem as FacebookAccount;
				if (facebookAccount != null)
				{
					XtraMessageBox.Show(TestFacebookAccount(facebookAccount), Constants.ApplicationName, MessageBoxButtons.OK);
				}
			}
		}

		private void ListBoxFacebookAccounts_SelectedIndexChanged(object sender, EventArgs e)
		{
			var facebookAccount = listBoxFacebookAccounts.SelectedItem as FacebookAccount;
			// "d" is the short date pattern of the current culture; the box is cleared when
			// nothing is selected.
			textBoxExpires.Text = facebookAccount == null ? "" : facebookAccount.AccountExpires.ToString("d");
		}

		private void RefreshListboxFacebookAccounts()
		{
			// DisplayMember and ValueMember bind by name, so "AccountName" and "ID" must match
			// property names on the DTO.
			listBoxFacebookAccounts.DataSource = BL.FacebookAccount.GetAllOrderByAccountName();
			listBoxFacebookAccounts.DisplayMember = "AccountName";
			listBoxFacebookAccounts.ValueMember = "ID";
		}

		/// <summary>
		/// Unlike Add and Edit, FacebookId is not copied; the dialog shows the returned string as
		/// is.
		/// </summary>
		private string TestFacebookAccount(FacebookAccount facebookAccount)
		{
			var facebookAccountInfo = new MelbeVan.Common.FacebookAccountInfo
				{
					AccessToken = facebookAccount.AccessToken,
					AccountName = facebookAccount.AccountName,
					AppId = _facebookAppId,
					AppSecret = _facebookAppSecret,
					AccountExpires = facebookAccount.AccountExpires
				};
			return MelbeVan.Common.Test(facebookAccountInfo);
		}

		protected override void Dispose(bool disposing)
		{
			// components owns toolTip1, so disposing it also releases the tooltip.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// buttonOK is both the OK DialogResult button and the CancelButton, so Escape also closes
		/// the form. All control event handlers are attached in this method.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var superToolTipOk = new SuperToolTip();
			var toolTipTitleItemOk = new ToolTipTitleItem();
			var toolTipItemOk = new ToolTipItem();
			var superToolTipAdd = new SuperToolTip();
			var toolTipTitleItemAdd = new ToolTipTitleItem();
			var toolTipItemAdd = new ToolTipItem();
			var superToolTipDelete = new SuperToolTip();
			var toolTipTitleItemDelete = new ToolTipTitleItem();
			var toolTipItemDelete = new ToolTipItem();
			var superToolTipTestAccount = new SuperToolTip();
			var toolTipTitleItemTestAccount = new ToolTipTitleItem();
			var toolTipItemTestAccount = new ToolTipItem();
			var superToolTipEdit = new SuperToolTip();
			var toolTipTitleItemEdit = new ToolTipTitleItem();
			var toolTipItemEdit = new ToolTipItem();
			var resources = new ComponentResourceManager(typeof(FormFacebookSettings));
			buttonOK = new SimpleButton();
			toolTip1 = new ToolTip(components);
			listBoxFacebookAccounts = new ListBox();
			buttonAdd = new SimpleButton();
			buttonDelete = new SimpleButton();
			buttonTestAccount = new SimpleButton();
			buttonEdit = new SimpleButton();
			label1 = new Label();
			label2 = new Label();
			textBoxExpires = new TextEdit();
			((ISupportInitialize)textBoxExpires.Properties).BeginInit();
			SuspendLayout();
			// 
			// buttonOK
			// 
			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(208, 153);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new Size(75, 23);
			toolTipTitleItemOk.Text = "OK";
			toolTipItemOk.LeftIndent = 6;
			toolTipItemOk.Text = "Close the form.";
			superToolTipOk.Items.Add(toolTipTitleItemOk);
			superToolTipOk.Items.Add(toolTipItemOk);
			buttonOK.SuperTip = superToolTipOk;
			buttonOK.TabIndex = 7;
			buttonOK.Text = "OK";
			// 
			// listBoxFacebookAccounts
			// 
			listBoxFacebookAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			listBoxFacebookAccounts.FormattingEnabled = true;
			listBoxFacebookAccounts.Location = new Point(12, 25);
			listBoxFacebookAccounts.Name = "listBoxFacebookAccounts";
			listBoxFacebookAccounts.Size = new Size(190, 82);
			listBoxFacebookAccounts.TabIndex = 1;
			toolTip1.SetToolTip(listBoxFacebookAccounts, "List of Facebook accounts that\r\ncan be used as source for a\r\nFacebook transformation.");
			listBoxFacebookAccounts.SelectedIndexChanged += ListBoxFacebookAccounts_SelectedIndexChanged;
			listBoxFacebookAccounts.DoubleClick += ListBoxFacebookAccounts_DoubleClick;
			// 
			// buttonAdd
			// 
			buttonAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonAdd.Location = new Point(208, 25);
			buttonAdd.Name = "buttonAdd";
			buttonAdd.Size = new Size(75, 23);
			toolTipTitleItemAdd.Text = "Add";
			toolTipItemAdd.LeftIndent = 6;
			toolTipItemAdd.Text = "Add a new Facebook account.\r\n\r\nNote:\r\nlogin with a new account.\r\nIf you use an existing account then the \r\nexisting account will be updated.";
			superToolTipAdd.Items.Add(toolTipTitleItemAdd);
			superToolTipAdd.Items.Add(toolTipItemAdd);
			buttonAdd.SuperTip = superToolTipAdd;
			buttonAdd.TabIndex = 2;
			buttonAdd.Text = "Add";
			buttonAdd.Click += ButtonAdd_Click;
			// 
			// buttonDelete
			// 
			buttonDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonDelete.Location = new Point(208, 83);
			buttonDelete.Name = "buttonDelete";
			buttonDelete.Size = new Size(75, 23);
			toolTipTitleItemDelete.Text = "Delete";
			toolTipItemDelete.LeftIndent = 6;
			toolTipItemDelete.Text = "Delete the selected Facebook account";
			superToolTipDelete.Items.Add(toolTipTitleItemDelete);
			superToolTipDelete.Items.Add(toolTipItemDelete);
			buttonDelete.SuperTip = superToolTipDelete;
			buttonDelete.TabIndex = 4;
			buttonDelete.Text = "Delete";
			buttonDelete.Click += ButtonDelete_Click;
			// 
			// buttonTestAccount
			// 
			buttonTestAccount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			buttonTestAccount.Location = new Point(12, 153);
			buttonTestAccount.Name = "buttonTestAccount";
			buttonTestAccount.Size = new Size(92, 23);
			toolTipTitleItemTestAccount.Text = "Test account";
			toolTipItemTestAccount.LeftIndent = 6;
			toolTipItemTestAccount.Text = "Peform a simple call to Facebook\r\nto check if this account is still valid.";
			superToolTipTestAccount.Items.Add(toolTipTitleItemTestAccount);
			superToolTipTestAccount.Items.Add(toolTipItemTestAccount);
			buttonTestAccount.SuperTip = superToolTipTestAccount;
			buttonTestAccount.TabIndex = 6;
			buttonTestAccount.Text = "Test account";
			buttonTestAccount.Click += ButtonTestAccount_Click;
			// 
			// buttonEdit
			// 
			buttonEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonEdit.Location = new Point(208, 54);
			buttonEdit.Name = "buttonEdit";
			buttonEdit.Size = new Size(75, 23);
			toolTipTitleItemEdit.Text = "Edit/Extend";
			toolTipItemEdit.LeftIndent = 6;
			toolTipItemEdit.Text = resources.GetString("toolTipItem5.Text");
			superToolTipEdit.Items.Add(toolTipTitleItemEdit);
			superToolTipEdit.Items.Add(toolTipItemEdit);
			buttonEdit.SuperTip = superToolTipEdit;
			buttonEdit.TabIndex = 3;
			buttonEdit.Text = "Edit/Extend";
			buttonEdit.Click += ButtonEdit_Click;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(12, 9);
			label1.Name = "label1";
			label1.Size = new Size(99, 13);
			label1.TabIndex = 0;
			label1.Text = "Facebook accounts";
			// 
			// label2
			// 
			label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			label2.AutoSize = true;
			label2.Location = new Point(12, 125);
			label2.Name = "label2";
			label2.Size = new Size(46, 13);
			label2.TabIndex = 8;
			label2.Text = "Expires:";
			// 
			// textBoxExpires
			// 
			textBoxExpires.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			textBoxExpires.Location = new Point(63, 119);
			textBoxExpires.Name = "textBoxExpires";
			textBoxExpires.Properties.ReadOnly = true;
			textBoxExpires.Size = new Size(139, 20);
			textBoxExpires.TabIndex = 5;
			textBoxExpires.TabStop = false;
			// 
			// FormFacebookSettings
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonOK;
			ClientSize = new Size(290, 187);
			Controls.Add(textBoxExpires);
			Controls.Add(label2);
			Controls.Add(buttonDelete);
			Controls.Add(buttonEdit);
			Controls.Add(buttonAdd);
			Controls.Add(label1);
			Controls.Add(listBoxFacebookAccounts);
			Controls.Add(buttonTestAccount);
			Controls.Add(buttonOK);
			Icon = (Icon)resources.GetObject("$this.Icon");
			MinimumSize = new Size(306, 191);
			Name = "FormFacebookSettings";
			ShowInTaskbar = false;
			Text = "Facebook settings";
			FormClosing += FormFacebookSettings_FormClosing;
			Load += FormFacebookSettings_Load;
			((ISupportInitialize)textBoxExpires.Properties).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
