/*
 * Lets a user edit a REST request (URL, verb, headers, body and OAuth2 settings) and writes each
 * edit straight back to a RestApiData object through WinForms data bindings. SetData is the only
 * entry point: it detaches every editor from its old source, then binds each one to the new object
 * or its nested Oauth2Data. The OAuth2 checkbox handler shows or hides the three OAuth2 rows,
 * which start hidden.
 */
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DTO;

namespace UI.Controls
{
    public partial class HttpRequestControl : DevExpress.XtraEditors.XtraUserControl
    {
        public HttpRequestControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing every binding first lets this be called again with another object without edits
        /// reaching the old one. On null the editors keep their displayed values but are bound to
        /// nothing.
        /// </summary>
        public void SetData(RestApiData restApiData)
        {
            textEditUrl.DataBindings.Clear();
            memoEditHeaders.DataBindings.Clear();
            lookUpEditVerb.DataBindings.Clear();
            memoEditBody.DataBindings.Clear();
            checkEditOAuth2Enabled.DataBindings.Clear();
            textEditOAuth2Url.DataBindings.Clear();
            memoEditOAuth2Body.DataBindings.Clear();
            checkEditOAuth2GenerateNewToken.DataBindings.Clear();

            if (restApiData != null)
            {
                textEditUrl.EditValue = restApiData.Url;
                // The value is set before binding so it shows at once; OnPropertyChanged pushes
                // each edit into the object as the user types rather than on leaving the field.
                textEditUrl.DataBindings.Add(nameof(textEditUrl.EditValue), restApiData, nameof(restApiData.Url), true, DataSourceUpdateMode.OnPropertyChanged);

                memoEditHeaders.EditValue = restApiData.Headers;
                memoEditHeaders.DataBindings.Add(nameof(memoEditHeaders.EditValue), restApiData, nameof(restApiData.Headers), true, DataSourceUpdateMode.OnPropertyChanged);

                // The verb choices are fixed to GET, POST and PUT, and the list is rebuilt on each
                // call.
                lookUpEditVerb.Properties.DataSource = new List<string>() { "GET", "POST", "PUT"};
                lookUpEditVerb.EditValue = restApiData.Verb;
                lookUpEditVerb.DataBindings.Add(nameof(lookUpEditVerb.EditValue), restApiData, nameof(restApiData.Verb), false, DataSourceUpdateMode.OnPropertyChanged);

                memoEditBody.EditValue = restApiData.Body;
                memoEditBody.DataBindings.Add(nameof(memoEditBody.EditValue), restApiData, nameof(restApiData.Body), true, DataSourceUpdateMode.OnPropertyChanged);
                
                // When this differs from the current check state, EditValueChanged fires, so the
                // OAuth2 rows' visibility follows the loaded value.
                checkEditOAuth2Enabled.EditValue = restApiData.OAuth2Enabled;
                checkEditOAuth2Enabled.DataBindings.Add(nameof(checkEditOAuth2Enabled.EditValue), restApiData, nameof(restApiData.OAuth2Enabled), false, DataSourceUpdateMode.OnPropertyChanged);

                // The OAuth2 editors bind to the nested Oauth2Data object, so it must be non-null
                // whenever restApiData is.
                textEditOAuth2Url.EditValue = restApiData.Oauth2Data.Url;
                textEditOAuth2Url.DataBindings.Add(nameof(textEditOAuth2Url.EditValue), restApiData.Oauth2Data, nameof(restApiData.Oauth2Data.Url), true, DataSourceUpdateMode.OnPropertyChanged);

                memoEditOAuth2Body.EditValue = restApiData.Oauth2Data.Body;
                memoEditOAuth2Body.DataBindings.Add(nameof(memoEditOAuth2Body.EditValue), restApiData.Oauth2Data, nameof(restApiData.Oauth2Data.Body), true, DataSourceUpdateMode.OnPropertyChanged);

                checkEditOAuth2GenerateNewToken.EditValue = restApiData.Oauth2Data.GenerateNewToken;
                checkEditOAuth2GenerateNewToken.DataBindings.Add(nameof(checkEditOAuth2GenerateNewToken.EditValue), restApiData.Oauth2Data, nameof(restApiData.Oauth2Data.GenerateNewToken), false, DataSourceUpdateMode.OnPropertyChanged);
            }
        }

        private void checkEditOAuth2Enabled_EditValueChanged(object sender, EventArgs e)
        {
            // All three OAuth2 rows share one state, shown only while the checkbox is checked.
            if (checkEditOAuth2Enabled.Checked)
            {
                layoutControlItemOAuth2Url.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                layoutControlItemOAuth2Body.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                layoutControlItemOAuth2GenerateNewToken.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlItemOAuth2Url.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItemOAuth2Body.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItemOAuth2GenerateNewToken.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
        }
    }
}
