/*
 * Selecting an entry in the list copies its name and tokens into the three edit fields. Add and
 * Save changes both go through SaveAccount, which copies the fields onto a new or the selected
 * account, stores it with BL.TwitterAccount and reloads the list from the store. Delete asks first
 * and reloads the list afterwards. Test, also run by double-clicking the list, connects with the
 * key pair held by the form plus the selected account's token pair.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DTO;
using MediaServerConstants;
using Cylerio.CommonLibrary.Extensions;

namespace UI
{
	/// <summary>
	/// The Twitter accounts that the Twitter sources use, built like FormFacebookSettings: a list
	/// of the stored accounts with add, edit, delete and test. An account is its name with the
	/// access token and secret; the application's own key and secret come from the settings.
	/// </summary>
	public class FormTwitterSettings : XtraForm
	{
		/// <summary>
		/// Used only by TestTwitterAccount, which pairs them with the selected account's access
		/// token and secret.
		/// </summary>
		private readonly string _apiKey;
		private readonly string _apiSecret;

		private IContainer components;
		private ListBox listBoxTwitterAccounts;
		private Label labelAccounts;
		private Label labelAccountName;
		private Label labelAccessToken;
		private Label labelAccessTokenSecret;
		private TextEdit textEditAccountName;
		private TextEdit textEditAccessToken;
		private TextEdit textEditAccessTokenSecret;
		private SimpleButton buttonAdd;
		private SimpleButton buttonEdit;
		private SimpleButton buttonDelete;
		private SimpleButton buttonTestAccount;
		private SimpleButton buttonOK;

		public FormTwitterSettings(string apiKey, string apiSecret)
		{
			InitializeComponent();
			_apiKey = apiKey;
			_apiSecret = apiSecret;
			// The list is filled after InitializeComponent, so the SelectedIndexChanged handler is
			// already wired and the edit fields follow whatever account the binding selects.
			RefreshListboxTwitterAccounts();
		}

		private void FormTwitterSettings_Load(object sender, EventArgs e)
		{
			// The check stops the prefix from being added twice: "Twitter accounts" becomes
			// ApplicationName + " - Twitter accounts" once and stays so if Load runs again.
			if (!Text.StartsWith(Constants.ApplicationName))
			{
				Text = Constants.ApplicationName + " - " + Text;
			}
		}

		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			// A fresh TwitterAccount gets the field values, so Add stores a new entry even when
			// the fields were filled from an existing one.
			SaveAccount(new TwitterAccount());
		}

		private void ButtonEdit_Click(object sender, EventArgs e)
		{
			// The selected object is changed in place and stored, so the fields must hold the
			// edited values of that account.
			var twitterAccount = listBoxTwitterAccounts.SelectedItem as TwitterAccount;
			if (twitterAccount == null)
			{
				XtraMessageBox.Show("Select a Twitter account first", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			SaveAccount(twitterAccount);
		}

		/// <summary>
		/// Stores the account with the values of the edit fields; an account without a name or
		/// tokens is not stored.
		/// </summary>
		private void SaveAccount(TwitterAccount twitterAccount)
		{
			// All three values are checked before the account is touched, so rejected input leaves
			// the selected object unchanged.
			if (textEditAccountName.Text.IsNullOrBlanc() || textEditAccessToken.Text.IsNullOrBlanc() || textEditAccessTokenSecret.Text.IsNullOrBlanc())
			{
				XtraMessageBox.Show("Enter the account name, access token and access token secret", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			using (new Common.WaitCursor(this))
			{
				try
				{
					twitterAccount.AccountName = textEditAccountName.Text;
					twitterAccount.AccessToken = textEditAccessToken.Text;
					twitterAccount.AccessTokenSecret = textEditAccessTokenSecret.Text;
					BL.TwitterAccount.Save(twitterAccount);
					RefreshListboxTwitterAccounts();
				}
				catch (Exception ex)
				{
					XtraMessageBox.Show("Error saving Twitter account: " + ex.Message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void ButtonDelete_Click(object sender, EventArgs e)
		{
			using (new Common.WaitCursor(this))
			{
				var twitterAccount = listBoxTwitterAccounts.SelectedItem as TwitterAccount;
				if (twitterAccount == null)
				{
					XtraMessageBox.Show("Select a Twitter account", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// A blank usage text means no job uses the account and picks the short note;
				// otherwise the text is quoted in the warning.
				var usageInfo = BL.TwitterAccount.GetUsageInfo(twitterAccount);
				if (XtraMessageBox.Show("Are you sure you want to delete this Twitter-account?" + Environment.NewLine + (usageInfo.IsNullOrBlanc() ? "(Twitter account is not in use)" : Environment.NewLine +
					"Attention: this account is still in use in one or more jobs, e.g.: " + usageInfo + Environment.NewLine + "It will be removed from these jobs."), Constants.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
				{
					// Only OK deletes; the list is reloaded on either answer.
					BL.TwitterAccount.Delete(twitterAccount, true);
					XtraMessageBox.Show("Twitter account deleted", Constants.ApplicationName, MessageBoxButtons.OK);
				}
				RefreshListboxTwitterAccounts();
			}
		}

		private void ButtonTestAccount_Click(object sender, EventArgs e)
		{
			using (new Common.WaitCursor(this))
			{
				var twitterAccount = listBoxTwitterAccounts.SelectedItem as TwitterAccount;
				if (twitterAccount == null)
				{
					XtraMessageBox.Show("Select a Twitter account", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				XtraMessageBox.Show(TestTwitterAccount(twitterAccount), Constants.ApplicationName, MessageBoxButtons.OK);
			}
		}

		private void ListBoxTwitterAccounts_SelectedIndexChanged(object sender, EventArgs e)
		{
			var twitterAccount = listBoxTwitterAccounts.SelectedItem as TwitterAccount;
			// With no selection, as in an empty list, all three fields are cleared.
			textEditAccountName.Text = twitterAccount == null ? "" : twitterAccount.AccountName;
			textEditAccessToken.Text = twitterAccount == null ? "" : twitterAccount.AccessToken;
			textEditAccessTokenSecret.Text = twitterAccount == null ? "" : twitterAccount.AccessTokenSecret;
		}

		private void RefreshListboxTwitterAccounts()
		{
			listBoxTwitterAccounts.DataSource = BL.TwitterAccount.GetAllOrderByAccountName();
			listBoxTwitterAccounts.DisplayMember = "AccountName";
			listBoxTwitterAccounts.ValueMember = "Id";
		}

		/// <summary>
		/// Returns "ok" or the reason why the connection with the account failed.
		/// </summary>
		private string TestTwitterAccount(TwitterAccount twitterAccount)
		{
			try
			{
				using (var context = new CalvoMex.Context(_apiKey, _apiSecret, twitterAccount.AccessToken, twitterAccount.AccessTokenSecret))
				{
					// CheckConnection returns "ok" on success and otherwise a text that is
					// appended to the failure message. An ApplicationException becomes the
					// returned text, while other exceptions reach the caller.
					var result = context.CheckConnection();
					return result == "ok" ? "Twitter account " + twitterAccount.AccountName + " is ok." : "Twitter account " + twitterAccount.AccountName + " failed: " + result;
				}
			}
			catch (ApplicationException ex)
			{
				return ex.Message;
			}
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
		/// Besides layout, this wires the handlers: double-clicking the list runs the same test as
		/// the Test button. CancelButton is the OK button, so Esc also closes the dialog with
		/// DialogResult.OK.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			listBoxTwitterAccounts = new ListBox();
			labelAccounts = new Label();
			labelAccountName = new Label();
			labelAccessToken = new Label();
			labelAccessTokenSecret = new Label();
			textEditAccountName = new TextEdit();
			textEditAccessToken = new TextEdit();
			textEditAccessTokenSecret = new TextEdit();
			buttonAdd = new SimpleButton();
			buttonEdit = new SimpleButton();
			buttonDelete = new SimpleButton();
			buttonTestAccount = new SimpleButton();
			buttonOK = new SimpleButton();
			SuspendLayout();
			//
			// labelAccounts / listBoxTwitterAccounts
			//
			labelAccounts.AutoSize = true;
			labelAccounts.Location = new Point(12, 9);
			labelAccounts.Text = "Twitter accounts:";
			listBoxTwitterAccounts.Location = new Point(12, 27);
			listBoxTwitterAccounts.Name = "listBoxTwitterAccounts";
			listBoxTwitterAccounts.Size = new Size(250, 160);
			listBoxTwitterAccounts.TabIndex = 0;
			listBoxTwitterAccounts.SelectedIndexChanged += ListBoxTwitterAccounts_SelectedIndexChanged;
			listBoxTwitterAccounts.DoubleClick += ButtonTestAccount_Click;
			//
			// edit fields
			//
			labelAccountName.AutoSize = true;
			labelAccountName.Location = new Point(12, 196);
			labelAccountName.Text = "Account name:";
			textEditAccountName.Location = new Point(140, 193);
			textEditAccountName.Name = "textEditAccountName";
			textEditAccountName.Size = new Size(240, 20);
			textEditAccountName.TabIndex = 1;
			labelAccessToken.AutoSize = true;
			labelAccessToken.Location = new Point(12, 222);
			labelAccessToken.Text = "Access token:";
			textEditAccessToken.Location = new Point(140, 219);
			textEditAccessToken.Name = "textEditAccessToken";
			textEditAccessToken.Size = new Size(240, 20);
			textEditAccessToken.TabIndex = 2;
			labelAccessTokenSecret.AutoSize = true;
			labelAccessTokenSecret.Location = new Point(12, 248);
			labelAccessTokenSecret.Text = "Access token secret:";
			textEditAccessTokenSecret.Location = new Point(140, 245);
			textEditAccessTokenSecret.Name = "textEditAccessTokenSecret";
			textEditAccessTokenSecret.Size = new Size(240, 20);
			textEditAccessTokenSecret.TabIndex = 3;
			//
			// buttons
			//
			buttonAdd.Location = new Point(275, 27);
			buttonAdd.Name = "buttonAdd";
			buttonAdd.Size = new Size(105, 23);
			buttonAdd.TabIndex = 4;
			buttonAdd.Text = "Add";
			buttonAdd.Click += ButtonAdd_Click;
			buttonEdit.Location = new Point(275, 56);
			buttonEdit.Name = "buttonEdit";
			buttonEdit.Size = new Size(105, 23);
			buttonEdit.TabIndex = 5;
			buttonEdit.Text = "Save changes";
			buttonEdit.Click += ButtonEdit_Click;
			buttonDelete.Location = new Point(275, 85);
			buttonDelete.Name = "buttonDelete";
			buttonDelete.Size = new Size(105, 23);
			buttonDelete.TabIndex = 6;
			buttonDelete.Text = "Delete";
			buttonDelete.Click += ButtonDelete_Click;
			buttonTestAccount.Location = new Point(275, 114);
			buttonTestAccount.Name = "buttonTestAccount";
			buttonTestAccount.Size = new Size(105, 23);
			buttonTestAccount.TabIndex = 7;
			buttonTestAccount.Text = "Test account";
			buttonTestAccount.Click += ButtonTestAccount_Click;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(305, 280);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new Size(75, 23);
			buttonOK.TabIndex = 8;
			buttonOK.Text = "OK";
			//
			// FormTwitterSettings
			//
			CancelButton = buttonOK;
			ClientSize = new Size(392, 315);
			Controls.Add(labelAccounts);
			Controls.Add(listBoxTwitterAccounts);
			Controls.Add(labelAccountName);
			Controls.Add(textEditAccountName);
			Controls.Add(labelAccessToken);
			Controls.Add(textEditAccessToken);
			Controls.Add(labelAccessTokenSecret);
			Controls.Add(textEditAccessTokenSecret);
			Controls.Add(buttonAdd);
			Controls.Add(buttonEdit);
			Controls.Add(buttonDelete);
			Controls.Add(buttonTestAccount);
			Controls.Add(buttonOK);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormTwitterSettings";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Twitter accounts";
			Load += FormTwitterSettings_Load;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
