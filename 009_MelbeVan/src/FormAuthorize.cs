using System;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;

namespace MelbeVan
{
    /// <summary>
    /// The Facebook login dialog: a browser shows Facebook's OAuth dialog for the app; when Facebook
    /// sends the browser on to the redirect address with the user's token, the token is exchanged for
    /// a long-lived one (Common.GetExtendedAccessToken) and the dialog closes with OK.
    /// </summary>
    public class FormAuthorize : Form
    {
        private const string RedirectUri = "https://www.facebook.com/connect/login_success.html";

        /// <summary>
        /// Address of the OAuth dialog: environment variable FACEBOOK_DIALOG_URL or appSettings key
        /// FacebookDialogUrl; by default the local Facebook stand-in.
        /// </summary>
        public static string DialogUrl =
            Environment.GetEnvironmentVariable("FACEBOOK_DIALOG_URL") ?? ConfigurationManager.AppSettings["FacebookDialogUrl"] ?? "http://127.0.0.1:8181/dialog/oauth";

        private readonly Common.FacebookAccountInfo _facebookAccountInfo;
        private readonly WebBrowser _webBrowser;

        public FormAuthorize(string applicationName, Common.FacebookAccountInfo facebookAccountInfo)
        {
            _facebookAccountInfo = facebookAccountInfo;
            Text = applicationName + " - Facebook login";
            Width = 640;
            Height = 560;
            StartPosition = FormStartPosition.CenterParent;
            _webBrowser = new WebBrowser { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
            _webBrowser.Navigating += WebBrowser_Navigating;
            Controls.Add(_webBrowser);
            Load += (sender, e) => _webBrowser.Navigate(DialogUrl + "?client_id=" + Uri.EscapeDataString(facebookAccountInfo.AppId ?? "") +
                                                        "&redirect_uri=" + Uri.EscapeDataString(RedirectUri) + "&response_type=token");
        }

        public Common.FacebookAccountInfo MyFacebookAccountInfo { get; private set; }

        private void WebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (!e.Url.AbsoluteUri.StartsWith(RedirectUri, StringComparison.OrdinalIgnoreCase)) return;
            // The redirect page itself is never loaded; its fragment carries the answer.
            e.Cancel = true;
            var answer = e.Url.Fragment.TrimStart('#').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
            try
            {
                if (!answer.TryGetValue("access_token", out var accessToken))
                    throw new ApplicationException("Facebook login failed: " + (answer.TryGetValue("error_description", out var error) ? error : e.Url.Query));
                var facebookAccountInfo = _facebookAccountInfo;
                facebookAccountInfo.AccessToken = accessToken;
                MyFacebookAccountInfo = Common.GetExtendedAccessToken(facebookAccountInfo);
                DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
            }
        }
    }
}
