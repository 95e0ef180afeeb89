/*
 * Wraps a Facebook Graph API client for a Windows Forms app. A FacebookAccountInfo value carries
 * the token, app credentials and account identity between the methods. GetExtendedAccessToken
 * swaps a token for a longer-lived one and fills in the id and name. CreateOrEditFacebookAccount
 * collects the same data through a dialog. Test and CallGraphApi issue Graph requests, and
 * CallGraphApi turns the JSON reply into an XmlDocument.
 */
using Facebook;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace MelbeVan
{
    public static class Common
    {
        /// <summary>
        /// A struct, so each method gets and returns copies, and callers must use the returned
        /// value to see any change.
        /// </summary>
        public struct FacebookAccountInfo
        {
            public string AccessToken;
            public string FacebookId;
            public DateTime AccountExpires;
            public string AccountName;
            public string AppId;
            public string AppSecret;
        }

        /// <summary>
        /// Returns a new value rather than changing the argument; AppId, AppSecret and AccessToken
        /// must all be non-blank or an ArgumentException is thrown before any request is made.
        /// </summary>
        public static FacebookAccountInfo GetExtendedAccessToken(FacebookAccountInfo facebookAccountInfo)
        {
            if (string.IsNullOrWhiteSpace(facebookAccountInfo.AppId) ||
                string.IsNullOrWhiteSpace(facebookAccountInfo.AppSecret) ||
                string.IsNullOrWhiteSpace(facebookAccountInfo.AccessToken))
            {
                throw new ArgumentException("Facebook account-info is not complete");
            }

            var url =
                "https://graph.facebook.com/oauth/access_token?client_id=" +
                facebookAccountInfo.AppId +
                "&client_secret=" +
                facebookAccountInfo.AppSecret +
                "&grant_type=fb_exchange_token&fb_exchange_token=" + facebookAccountInfo.AccessToken;

            FacebookAccountInfo newFacebookAccountInfo=new FacebookAccountInfo();

            var client = new FacebookClient(facebookAccountInfo.AccessToken);

            try
            {
                // The client holds the original token while the request carries the full exchange
                // URL with app id, secret and old token as query parameters.
                dynamic jsonResult = client.Get(url);

                if (!((JsonObject) jsonResult).TryGetValue("access_token", out var accessToken))
                    throw new KeyNotFoundException("no access_token found");

                // Both keys are required; a missing one throws, and the catch below rewraps it.
                newFacebookAccountInfo.AccessToken = accessToken.ToString();

                if (!((JsonObject) jsonResult).TryGetValue("expires_in", out var expiresIn))
                    throw new KeyNotFoundException("no expires-info found");

                // expires_in is read as seconds from the local current time, e.g. 3600 gives an
                // expiry one hour from now; a non-integer value makes int.Parse throw.
                newFacebookAccountInfo.AccountExpires = DateTime.Now.AddSeconds(int.Parse(expiresIn.ToString()));

                newFacebookAccountInfo.AppId = facebookAccountInfo.AppId;
                newFacebookAccountInfo.AppSecret = facebookAccountInfo.AppSecret;

                // This relative path still goes through the client built with the original token,
                // not the extended one.
                jsonResult = client.Get("me?fields=id,name");
                newFacebookAccountInfo.FacebookId = jsonResult["id"].ToString();
                newFacebookAccountInfo.AccountName = jsonResult["name"].ToString();
            }
            catch (Exception ex)
            {
                // Every failure, including the KeyNotFoundException above, becomes an
                // ApplicationException carrying only the original message.
                throw new ApplicationException("unable to get extended token: " + ex.Message);
            }
            return newFacebookAccountInfo;
        }


        /// <summary>
        /// Shows the authorize dialog modally. On OK it copies name, id, token and expiry into the
        /// passed copy, keeping its AppId and AppSecret. Any other result returns an empty account
        /// with every field at its default.
        /// </summary>
        public static FacebookAccountInfo CreateOrEditFacebookAccount(string applicationName,
            FacebookAccountInfo facebookAccountInfo)
        {
            try
            {
                using (var authForm = new FormAuthorize(applicationName, facebookAccountInfo))
                {
                    authForm.ShowInTaskbar = false;
                    // ShowDialog blocks until the form closes, so DialogResult is final when read
                    // below.
                    authForm.ShowDialog();

                    if (authForm.DialogResult == DialogResult.OK)
                    {
                        var newFacebookAccountInfo = authForm.MyFacebookAccountInfo;
                        facebookAccountInfo.AccountName = newFacebookAccountInfo.AccountName;
                        facebookAccountInfo.FacebookId = newFacebookAccountInfo.FacebookId;
                        facebookAccountInfo.AccessToken = newFacebookAccountInfo.AccessToken;
                        facebookAccountInfo.AccountExpires = newFacebookAccountInfo.AccountExpires;
                    }
                    else
                    {
                        facebookAccountInfo = new FacebookAccountInfo();
                    }
                }

                return facebookAccountInfo;
            }
            catch (Exception exc)
            {
                throw new ApplicationException("Error creating Facebook account: " + exc.Message, exc);
            }
        }

        /// <summary>
        /// Returns a status string instead of throwing: "Ok", two newlines and the raw JSON of the
        /// current user's id and name on success, or "Error:" and the exception message on failure.
        /// </summary>
        public static string Test(FacebookAccountInfo facebookAccountInfo)
        {
            var facebookClient = new FacebookClient(facebookAccountInfo.AccessToken);
            facebookClient.AppId = facebookAccountInfo.AppId;
            facebookClient.AppSecret = facebookAccountInfo.AppSecret;

            try
            {
                dynamic jsonData = facebookClient.Get("https://graph.facebook.com/me?fields=id,name");
                var meData = "Ok" + "\n\n" + jsonData.ToString();
                return meData;
            }
            catch (Exception exc)
            {
                return "Error: \n\n" + exc.Message;
            }
        }

        /// <summary>
        /// Sends one Graph request with the account's credentials and returns the reply as XML.
        /// </summary>
        public static XmlDocument CallGraphApi(FacebookAccountInfo facebookAccountInfo,
            string graphApiParameter)
        {
            try
            {
                var facebookClient = new FacebookClient(facebookAccountInfo.AccessToken)
                    {AppId = facebookAccountInfo.AppId, AppSecret = facebookAccountInfo.AppSecret};
                // Strips newlines so a parameter typed across several lines becomes one request
                // path.
                graphApiParameter = graphApiParameter.Replace(Environment.NewLine, "");

                //Need Save value `facebookClient.Version` when switch facebook server version. Because, we will get error when restore Graph data
                facebookClient.Version = "v2.8";

                var graph = facebookClient.Get(graphApiParameter);
                // DeserializeXmlNode needs a single root property, so the reply is wrapped under
                // "root" and the "?xml" property becomes the XML declaration. For example,
                // {"id":"1"} becomes a document whose declaration has version 1.0 and standalone
                // no, holding root with child id of 1.
                var jsonGraphResult = "{ \"?xml\": { \"@version\": \"1.0\", \"@standalone\": \"no\" }, \"root\": " +
                                      graph.ToString() + "}";

                var jsonToXmlResult = JsonConvert.DeserializeXmlNode(jsonGraphResult);
                return jsonToXmlResult;
            }
            catch (FacebookOAuthException exc)
            {
                throw new ApplicationException("OAuth exception occurred reading Facebook data.\n" + exc.Message);
            }
            catch (FacebookApiLimitException exc)
            {
                throw new ApplicationException("A Facebook API limit-exception occurred reading Facebook data.\n" +
                                               exc.Message);
            }
            catch (FacebookApiException exc)
            {
                throw new ApplicationException("A Facebook API exception occurred reading Facebook data.\n" +
                                               exc.Message);
            }
            catch (Exception exc)
            {
                throw new ApplicationException("An unexpected exception occurred reading Facebook data.\n" +
                                               exc.Message);
            }
        }


        /// <summary>
        /// Issues a plain HTTP GET to url followed directly by the parameter, with no separator
        /// added and no Facebook client or credentials, and converts the JSON body to XML the same
        /// way as the overload above.
        /// </summary>
        public static XmlDocument CallGraphApi(string url,
            string graphApiParameter)
        {
            try
            {
                graphApiParameter = graphApiParameter.Replace(Environment.NewLine, "");

                WebRequest request = WebRequest.Create(url + graphApiParameter);
                request.Method = "GET";
                string jsonGraphResult;
                // Response and reader are disposed once the body has been read fully into the
                // string.
                using (var response = request.GetResponse())
                using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
                    jsonGraphResult = reader.ReadToEnd();
                var jsonToXmlResult = JsonConvert.DeserializeXmlNode(
                    "{ \"?xml\": { \"@version\": \"1.0\", \"@standalone\": \"no\" }, \"root\": " +
                            jsonGraphResult.ToString() +
                            "}");

                return jsonToXmlResult;
            }
            catch (FacebookOAuthException exc)
            {
                throw new ApplicationException("OAuth exception occurred reading Facebook data.\n" + exc.Message);
            }
            catch (FacebookApiLimitException exc)
            {
                throw new ApplicationException("A Facebook API limit-exception occurred reading Facebook data.\n" +
                                               exc.Message);
            }
            catch (FacebookApiException exc)
            {
                throw new ApplicationException("A Facebook API exception occurred reading Facebook data.\n" +
                                               exc.Message);
            }
            catch (Exception exc)
            {
                throw new ApplicationException("An unexpected exception occurred reading Facebook data.\n" +
                                               exc.Message);
            }
        }
    }
}
