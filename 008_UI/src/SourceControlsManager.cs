/*
 * Builds the editor rows of a DevExpress LayoutControl at runtime for one Source of a
 * transformation. Which sections appear depends on the transformation definition's tag, the
 * source's Kind and two main-configuration switches. Most editors are two-way data-bound to the
 * Source or to its nested REST or OAuth2 data. The port fields and the OAuth2 switch are not
 * bound; event handlers copy their values into the Source instead. The manager listens to the
 * Source's PropertyChanged event and shows or hides dependent rows through row references kept in
 * fields. Call SourceControlsCreate once per manager, host LayoutControl, and finally call CleanUp
 * to detach every handler and dispose the layout.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout.Utils;
using Cylerio.CommonLibrary.Extensions;
using MediaServerConstants;
using UI;
using Common = UI.Common;
using StringExtensions = Cylerio.CommonLibrary.Extensions.Extensions;
using BL;
using DTO;
using DTO.Enums;
using System.Threading;
using Source = DTO.Source;
using Transformation = DTO.Transformation;
using MainConfiguration = BL.MainConfiguration;

namespace UI {
    /// <summary>
    /// Control manager used for 'manual'/programmatic layoutcontrol maintenance.
    /// NOTE: Don't forget to call 'CleanUp'.
    /// </summary>
    internal class SourceControlsManager {
        #region Fields

        /// <summary>
        /// Owned by this manager. It is created with the manager, filled only by
        /// SourceControlsCreate and disposed in CleanUp. Because the field is readonly, a manager
        /// cannot build a new layout after cleanup.
        /// </summary>
        private readonly DevExpress.XtraLayout.LayoutControl _layoutControl = new DevExpress.XtraLayout.LayoutControl();
        /// <summary>
        /// Set only when the path section is built. SourcePropertyChanged restyles it on auto-link
        /// changes, and SourceTest shows its wait cursor on it.
        /// </summary>
        ButtonEdit _buttonEditSourcePath;
        /// <summary>
        /// The extra "Check account" button. LookUpEditTwitterButtonClick compares the pressed
        /// button against this reference so that it reacts to this button alone.
        /// </summary>
        EditorButton _ebCheckTw;
        LookUpEdit _lookUpEditTwitter;
        TextEdit _textEditServerPort;
        /// <summary>
        /// This field and the other row fields are kept after creation so that
        /// SourcePropertyChanged and CheckOAuth2CheckedChanged can change row visibility later.
        /// Each one stays null when its section is not built for the current tag or kind.
        /// </summary>
        DevExpress.XtraLayout.LayoutControlItem _lciXPath;
        DevExpress.XtraLayout.LayoutControlItem _lciRegexp;
        DevExpress.XtraLayout.LayoutControlItem _lciEsiNaming;
        DevExpress.XtraLayout.LayoutControlItem _lciDatabase;
        DevExpress.XtraLayout.LayoutControlItem _lciServer;
        DevExpress.XtraLayout.LayoutControlItem _lciServerPort;
        DevExpress.XtraLayout.LayoutControlItem _lciDbPassword;
        DevExpress.XtraLayout.LayoutControlItem _lciWorkgroupfile;
        DevExpress.XtraLayout.LayoutControlItem _lciUserId;
        DevExpress.XtraLayout.LayoutControlItem _lciPassword;
        DevExpress.XtraLayout.LayoutControlItem _lciUserIdAuth;
        DevExpress.XtraLayout.LayoutControlItem _lciPasswordAuth;
        /// <summary>
        /// The Source being edited, assigned by SourceControlsCreate. The event handlers read and
        /// write it directly rather than going through the bindings.
        /// </summary>
        Source _source;
        /// <summary>
        /// Accounts read when the Twitter section is built. The check handler picks an account from
        /// this list by the editor's item index.
        /// </summary>
        List<DTO.TwitterAccount> _listTwAccounts;
        /// <summary>
        /// May be null. Every use of it in this class is guarded by a null check.
        /// </summary>
        readonly IFormMain _iFormMain;
        /// <summary>
        /// The proxy port editor, which is not data-bound. TextEditProxyPortEditValueChanged reads
        /// it and writes the parsed value to Source.ProxyPort.
        /// </summary>
        TextEdit _textEditProxyPort;
        DevExpress.XtraLayout.LayoutControlItem _lciProxyAddress;
        DevExpress.XtraLayout.LayoutControlItem _lciProxyPort;
        DevExpress.XtraLayout.LayoutControlItem _lciProxyAuth;
        DevExpress.XtraLayout.LayoutControlItem _lciProxyUser;
        DevExpress.XtraLayout.LayoutControlItem _lciProxyPassword;
        /// <summary>
        /// The OAuth2 on/off switch. It exists only for RestApi-kind sources, and
        /// CheckOAuth2CheckedChanged copies its state into RestApiData.OAuth2Enabled.
        /// </summary>
        CheckEdit _checkOAuth2;
        DevExpress.XtraLayout.LayoutControlItem _lciOAuth2Url;
        DevExpress.XtraLayout.LayoutControlItem _lciOauth2Body;
        DevExpress.XtraLayout.LayoutControlItem _lciOAuth2NewToken;
        #endregion

        #region Properties

        /// <summary>
        /// Returns the source passed to SourceControlsCreate, or null before that call.
        /// </summary>
        public Source Source {
            get { return _source; }
        }

        /// <summary>
        /// The container the caller places on its form. It exists from construction, but items are
        /// added only by SourceControlsCreate.
        /// </summary>
        public DevExpress.XtraLayout.LayoutControl LayoutControl {
            get { return _layoutControl; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Stores only the form reference. No controls exist until SourceControlsCreate runs.
        /// </summary>
        public SourceControlsManager(IFormMain iFormMain) {
            _iFormMain = iFormMain;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Create new source controls for the specified transformation.
        /// </summary>
        /// <param name="transformation">Transformation</param>
        /// <param name="source">Source</param>
        /// <param name="image">Image for a button</param>
        public void SourceControlsCreate(Transformation transformation, Source source, Image image) {
            // From this point the Source holds a reference to this manager through the event until
            // CleanUp removes the handler.
            _source = source;
            _source.PropertyChanged += new PropertyChangedEventHandler(SourcePropertyChanged);

            #region Name

            TextEdit textEditName = new TextEdit();
            // The editor limit is read from the Source property's MaxLength attribute, so input
            // cannot exceed the stored field length. The same pattern repeats for the other text
            // fields.
            textEditName.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "SourceName");
            // OnPropertyChanged pushes every edit into the Source immediately, which also raises
            // the Source's PropertyChanged event.
            textEditName.DataBindings.Add("EditValue", source, "SourceName", false, DataSourceUpdateMode.OnPropertyChanged);
            // AddItem on Root without a reference item appends a new row at the bottom. Items
            // added later with a reference item and InsertType are placed next to that item
            // instead.
            _layoutControl.Root.AddItem("Name:", textEditName);
            textEditName.SuperTip = new SuperToolTip();
            textEditName.SuperTip.Items.AddTitle("Name");
            textEditName.SuperTip.Items.Add("Source name as it will be displayed in the tree, in messages, etc.");

            #endregion

            #region Source path / url

            // Stays null when no path editor is built. The Kind switch at the end checks for null
            // before changing its visibility.
            DevExpress.XtraLayout.LayoutControlItem lciSourcePath = null;

            // Membership is a substring test of the tag against the bar-separated list.
            // OAuth2-kind sources never get a path editor; their address is edited in the OAuth2
            // section below.
            if ("Ep|Hp|Pp|Rx|Rc|Mx|Xc|Xd|Ff|Dd|Xx|Cc|Ge|Gh|Gp|Mt|Jx|Sd".Contains(transformation.TransformationDef.Tag) && _source.Kind != SourceKind.OAuth2) {
                // Each button carries a Tag string ("Show", "Test" or "Explore").
                // ButtonEditSourcePath_ButtonClick dispatches on that Tag, not on the predefined
                // button kind or caption.
                EditorButton editorButtonShow = new EditorButton(ButtonPredefines.Glyph, image, new SuperToolTip());
                editorButtonShow.Tag = "Show";
                EditorButton editorButtonTest = new EditorButton(ButtonPredefines.Left, "test source");
                editorButtonTest.Tag = "Test";
                EditorButton editorButtonExplore = new EditorButton(ButtonPredefines.Close, "explore filesystem");
                editorButtonExplore.Tag = "Explore";
                ButtonEdit buttonEditSourcePath = new ButtonEdit();
                buttonEditSourcePath.DataBindings.Add("EditValue", source, "SourcePath", false, DataSourceUpdateMode.OnPropertyChanged);
                // Removes the editor's default button, so exactly these three remain, in the order
                // Show, Test, Explore.
                buttonEditSourcePath.Properties.Buttons.Clear();
                buttonEditSourcePath.Properties.Buttons.Add(editorButtonShow);
                buttonEditSourcePath.Properties.Buttons.Add(editorButtonTest);
                buttonEditSourcePath.Properties.Buttons.Add(editorButtonExplore);
                buttonEditSourcePath.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "SourcePath");
                lciSourcePath = _layoutControl.Root.AddItem("Path:", buttonEditSourcePath);
                _buttonEditSourcePath = buttonEditSourcePath;
                // Applies the initial auto-link styling from the current values.
                // SourcePropertyChanged repeats this same call whenever SourcePath or AutoLink
                // changes.
                SetAutoLinkLayout(buttonEditSourcePath, source.AutoLink, BL.Common.IsValidPath(source.SourcePath, ""), BL.Common.IsValidUrl(source.SourcePath));
                buttonEditSourcePath.ButtonClick += new ButtonPressedEventHandler(ButtonEditSourcePath_ButtonClick);
                buttonEditSourcePath.SuperTip = new SuperToolTip();
                buttonEditSourcePath.SuperTip.Items.AddTitle("Path/Url");
                buttonEditSourcePath.SuperTip.Items.Add("Source path or address (url). A path can contain wildcards in the filename: in that case the transformation will perform its tasks on all matching files.");
            }

            #endregion

            #region Timeout

            // This test is the complement of the Twitter test below. Every tag except Td and Tx
            // gets a timeout field, and those two get the account lookup instead.
            if (!"|Td|Tx|".Contains(transformation.TransformationDef.Tag)) {
                TextEdit textEditTimeoutSec = new TextEdit();
                textEditTimeoutSec.EditValue = source.TimeoutSec;
                TextEdit mtb = textEditTimeoutSec;
                // Numeric mask of up to nine digits with no decimal part.
                mtb.Properties.Mask.EditMask = "########0";
                mtb.Properties.Mask.MaskType = MaskType.Numeric;
                // Formatting is enabled and the null value is 0, so a null TimeoutSec in the
                // source is shown as 0.
                mtb.DataBindings.Add("EditValue", source, "TimeoutSec", true, DataSourceUpdateMode.OnPropertyChanged, 0);
                _layoutControl.Root.AddItem("Timeout (sec.):", textEditTimeoutSec).TextVisible = true;
                textEditTimeoutSec.SuperTip = new SuperToolTip();
                textEditTimeoutSec.SuperTip.Items.AddTitle("Timeout");
                textEditTimeoutSec.SuperTip.Items.Add("The maximum number of seconds for reading the source. If reading exceeds this amount of time reading will stop.");
            }

            #endregion

            #region Twitter account

            if ("|Td|Tx|".Contains(transformation.TransformationDef.Tag)) {
                LookUpEdit lookUpEditTw = new LookUpEdit();
                // Accounts come back sorted by account name. This list instance is later indexed
                // by the check-account handler.
                _listTwAccounts = BL.TwitterAccount.GetAllOrderByAccountName();
                BindingSource bindingSourceLookup = new BindingSource(_listTwAccounts, null);
                lookUpEditTw.Properties.DataSource = bindingSourceLookup;
                lookUpEditTw.Properties.Columns.Add(new LookUpColumnInfo("AccountName"));
                lookUpEditTw.Properties.DisplayMember = "AccountName";
                // The editor shows AccountName but its EditValue is the account Id, so the binding
                // below stores the Id in TwitterAccountId.
                lookUpEditTw.Properties.ValueMember = "Id";
                lookUpEditTw.Properties.AllowDropDownWhenReadOnly = DefaultBoolean.False;
                lookUpEditTw.Properties.ShowFooter = false;
                lookUpEditTw.Properties.ShowHeader = false;
                lookUpEditTw.Properties.NullText = "";
				// With a null value of null and NullText set to empty, a source without an account
				// shows a blank editor.
				lookUpEditTw.DataBindings.Add("EditValue", source, "TwitterAccountId", true, DataSourceUpdateMode.OnPropertyChanged, null);
				_layoutControl.Root.AddItem("Twitter account:", lookUpEditTw);
				lookUpEditTw.SuperTip = new SuperToolTip();
				lookUpEditTw.SuperTip.Items.AddTitle("Twitter account");
				lookUpEditTw.SuperTip.Items.Add("Select the Twitter account that must be used to log in to the Twitter server. Twitter accounts can be associated with the Media Server via the Application Settings.");
				// Added beside the editor's own dropdown button. Clicks on either button arrive in
				// LookUpEditTwitterButtonClick, which filters on this instance.
				_ebCheckTw = new EditorButton(ButtonPredefines.Left, "Check account");
				lookUpEditTw.Properties.Buttons.Add(_ebCheckTw);
                // QueryPopUp reloads the account list every time the dropdown opens.
                lookUpEditTw.QueryPopUp += LookUpEditTwitterQueryPopUp;
                lookUpEditTw.ButtonClick += LookUpEditTwitterButtonClick;
                _lookUpEditTwitter = lookUpEditTw;
                _ebCheckTw.SuperTip = new SuperToolTip();
                _ebCheckTw.SuperTip.Items.AddTitle("Check account");
				_ebCheckTw.SuperTip.Items.Add("Perform a quick test to check if the selected Twitter account is valid an can be used to read Twitter data.");
			}

			#endregion

			#region Database

			// The database section is built only for the Dx tag.
			if ("|Dx|".Contains(transformation.TransformationDef.Tag))
			{
				LookUpEdit lookUpEditDatabaseType = new LookUpEdit();
				// Maps each DatabaseType member name to the text of its DescriptionAttribute.
				// Every member must carry that attribute, otherwise the [0] index throws while the
				// form is being built. For example, member MySql becomes key "MySql" with its
				// description as the value.
				Dictionary<string, string> arrayType = Enum.GetValues(typeof(DatabaseType)).Cast<DatabaseType>().ToDictionary(ie => ie.ToString(), ie => ((System.ComponentModel.DescriptionAttribute)typeof(DatabaseType).GetMember(ie.ToString())[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)[0]).Description);

				BindingSource bindingSourceLookup = new BindingSource(arrayType, null);
				lookUpEditDatabaseType.Properties.DataSource = bindingSourceLookup;
				lookUpEditDatabaseType.Properties.Columns.Add(new LookUpColumnInfo("Value"));
				lookUpEditDatabaseType.Properties.DisplayMember = "Value";
				// The value member is the dictionary Key, so the bound DatabaseType property
				// receives the enum member's name as a string, while the user sees the
				// description.
				lookUpEditDatabaseType.Properties.ValueMember = "Key";
				lookUpEditDatabaseType.Properties.AllowDropDownWhenReadOnly = DefaultBoolean.False;
				lookUpEditDatabaseType.Properties.ShowFooter = false;
				lookUpEditDatabaseType.Properties.ShowHeader = false;
				lookUpEditDatabaseType.Properties.NullText = "";
				// Changing the type raises PropertyChanged for "DatabaseType", and the handler
				// then recomputes the visibility of the rows below.
				lookUpEditDatabaseType.DataBindings.Add("EditValue", _source, "DatabaseType", false, DataSourceUpdateMode.OnPropertyChanged);
				_layoutControl.Root.AddItem("Database type:", lookUpEditDatabaseType).TextVisible = true;
				lookUpEditDatabaseType.SuperTip = new SuperToolTip();
				lookUpEditDatabaseType.SuperTip.Items.AddTitle("Database type");
				lookUpEditDatabaseType.SuperTip.Items.Add("Select the required database type from the list of supported database types.");

				TextEdit textEditServer = new TextEdit();
				textEditServer.EditValue = source.Server;
				textEditServer.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "Server");

				// The row is kept in a field so the DatabaseType branch of SourcePropertyChanged
				// can show or hide it.
				var lciServer = _layoutControl.Root.AddItem("Server:", textEditServer);
				_lciServer = lciServer;
				textEditServer.DataBindings.Add("EditValue", source, "Server", false, DataSourceUpdateMode.OnPropertyChanged);
				textEditServer.SuperTip = new SuperToolTip();
				textEditServer.SuperTip.Items.AddTitle("Server");
				textEditServer.SuperTip.Items.Add("Server name");

				// The server port is not bound. TextEditServerPortEditValueChanged converts the
				// text to a nullable int and writes it to Source.ServerPort.
				TextEdit textServerPort = new TextEdit();
				textServerPort.Properties.Mask.MaskType = MaskType.Numeric;
				// The mask allows at most five digits, so values from 0 to 99999 can be typed.
				textServerPort.Properties.Mask.EditMask = @"#####";
				textServerPort.EditValue = source.ServerPort;
				textServerPort.EditValueChanged += TextEditServerPortEditValueChanged;
				var lciServerPort = _layoutControl.Root.AddItem("Server port:", textServerPort);
				_lciServerPort = lciServerPort;
				textServerPort.SuperTip = new SuperToolTip();
				textServerPort.SuperTip.Items.AddTitle("Server port");
				textServerPort.SuperTip.Items.Add("Server port number");
				_textEditServerPort = textServerPort;

				TextEdit textEditDatabase = new TextEdit();
				textEditDatabase.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "Database");
				textEditDatabase.DataBindings.Add("EditValue", source, "Database", false, DataSourceUpdateMode.OnPropertyChanged);
				textEditDatabase.EditValue = source.Database;

				var lciDatabase = _layoutControl.Root.AddItem("Database:", textEditDatabase);
				_lciDatabase = lciDatabase;
				textEditDatabase.SuperTip = new SuperToolTip();
				textEditDatabase.SuperTip.Items.AddTitle("Database");
				textEditDatabase.SuperTip.Items.Add("Database name. This is a databasename or a filename, depending on the database type.");

				// This is the file password for Access databases, kept in DatabasePassword. It is
				// separate from the login PassWord field further down.
				TextEdit textEmbaseddedPassword = new TextEdit();
				textEmbaseddedPassword.Properties.PasswordChar = '*';
				textEmbaseddedPassword.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "DatabasePassword");
				textEmbaseddedPassword.DataBindings.Add("EditValue", source, "DatabasePassword", false, DataSourceUpdateMode.OnPropertyChanged);
				textEmbaseddedPassword.EditValue = source.DatabasePassword;

				var lciDbPassword = _layoutControl.Root.AddItem("Password:", textEmbaseddedPassword);
				_lciDbPassword = lciDbPassword;
				textEmbaseddedPassword.SuperTip = new SuperToolTip();
				textEmbaseddedPassword.SuperTip.Items.AddTitle("Password");
				textEmbaseddedPassword.SuperTip.Items.Add("The password for a password protected databasefile.");

				TextEdit textEditWorkgroupfile = new TextEdit();
				textEditWorkgroupfile.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "Workgroupfile");
				textEditWorkgroupfile.DataBindings.Add("EditValue", source, "Workgroupfile", false, DataSourceUpdateMode.OnPropertyChanged);
				textEditWorkgroupfile.EditValue = source.Workgroupfile;

				var lciWorkgroupfile = _layoutControl.Root.AddItem("Workgroupfile:", textEditWorkgroupfile);
				_lciWorkgroupfile = lciWorkgroupfile;
				textEditWorkgroupfile.SuperTip = new SuperToolTip();
				textEditWorkgroupfile.SuperTip.Items.AddTitle("Workgroupfile");
				textEditWorkgroupfile.SuperTip.Items.Add("The filename of the workgroupfile (systemfile) for an MS Access database.");

				TextEdit textEditUserId = new TextEdit();
				textEditUserId.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "UserId");
				textEditUserId.EditValue = source.UserId;
				textEditUserId.DataBindings.Add("EditValue", source, "UserId", false, DataSourceUpdateMode.OnPropertyChanged);

				var lciUserId = _layoutControl.Root.AddItem("User id:", textEditUserId);
				_lciUserId = lciUserId;
				textEditUserId.SuperTip = new SuperToolTip();
				textEditUserId.SuperTip.Items.AddTitle("User id");
				textEditUserId.SuperTip.Items.Add("User id for a login account.");

				TextEdit textEditPassword = new TextEdit();
				textEditPassword.Properties.PasswordChar = '*';
				textEditPassword.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "PassWord");
				textEditPassword.EditValue = source.PassWord;
				textEditPassword.DataBindings.Add("EditValue", source, "PassWord", false, DataSourceUpdateMode.OnPropertyChanged);

				var lciPassword = _layoutControl.Root.AddItem("Password:", textEditPassword);
				_lciPassword = lciPassword;
				textEditPassword.SuperTip = new SuperToolTip();
				textEditPassword.SuperTip.Items.AddTitle("Password");
				textEditPassword.SuperTip.Items.Add("Password for a login account.");

				// Visibility by database type: null hides every row; MsSql shows Database, Server,
				// User id and Password; MySql also shows Server port; Access shows Database, file
				// password, Workgroupfile, User id and Password; Access2007 shows only Database
				// and file password. The DatabaseType branch of SourcePropertyChanged applies the
				// same table and must be kept in step with it.
				lciDatabase.Visibility = _source.DatabaseTypeAsEnum == null ? LayoutVisibility.Never : LayoutVisibility.Always;
				lciServer.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.MsSql || _source.DatabaseTypeAsEnum == DatabaseType.MySql ? LayoutVisibility.Always : LayoutVisibility.Never;
				lciServerPort.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.MySql ? LayoutVisibility.Always : LayoutVisibility.Never;
				lciDbPassword.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.Access || _source.DatabaseTypeAsEnum == DatabaseType.Access2007 ? LayoutVisibility.Always : LayoutVisibility.Never;
				lciWorkgroupfile.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.Access ? LayoutVisibility.Always : LayoutVisibility.Never;
				lciUserId.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.Access || _source.DatabaseTypeAsEnum == DatabaseType.MsSql || _source.DatabaseTypeAsEnum == DatabaseType.MySql ? LayoutVisibility.Always : LayoutVisibility.Never;
				lciPassword.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.Access || _source.DatabaseTypeAsEnum == DatabaseType.MsSql || _source.DatabaseTypeAsEnum == DatabaseType.MySql ? LayoutVisibility.Always : LayoutVisibility.Never;
			}

			#endregion

			#region Embedded sources

			// Stays null unless the source kind is General. The Kind switch below checks for null
			// before using it.
			DevExpress.XtraLayout.LayoutControlItem lciEmbedded = null;
			// The embedded-source section depends only on the source kind, not on the
			// transformation tag.
			if (_source.Kind == SourceKind.General) {
				CheckEdit checkEditEmbedded = new CheckEdit();
				// Bound to the Checked property, so toggling the box writes Esi immediately and
				// triggers the Esi branch of SourcePropertyChanged.
				checkEditEmbedded.DataBindings.Add("Checked", _source, "Esi", false, DataSourceUpdateMode.OnPropertyChanged);
				checkEditEmbedded.Text = "";
				checkEditEmbedded.AutoSize = true;
				lciEmbedded = _layoutControl.Root.AddItem("Embedded:", checkEditEmbedded);
				lciEmbedded.TextVisible = true;
				checkEditEmbedded.SuperTip = new SuperToolTip();
				checkEditEmbedded.SuperTip.Items.AddTitle("Embedded");
				checkEditEmbedded.SuperTip.Items.Add("Check this if the transformation must be applied to embedded source items (esi's) in stead of the source itself.");

				TextEdit textEditXpath = new TextEdit();
				textEditXpath.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "EsiXpath");
				textEditXpath.EditValue = source.EsiXpath;
				textEditXpath.DataBindings.Add("EditValue", source, "EsiXpath", false, DataSourceUpdateMode.OnPropertyChanged);
				// Xpath is placed to the right of the checkbox, Regexp below Xpath and Naming
				// below Regexp, forming a column beside the Embedded checkbox.
				_lciXPath = _layoutControl.Root.AddItem("Xpath:", textEditXpath, lciEmbedded, InsertType.Right);
				textEditXpath.SuperTip = new SuperToolTip();
				textEditXpath.SuperTip.Items.AddTitle("Xpath");
				textEditXpath.SuperTip.Items.Add("Enter an xpath expression that fetches the embedded sources from the source. NB: the source must be a valid xml-document.");

				TextEdit textEditRegexp = new TextEdit();
				textEditRegexp.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "EsiRegexp");
				textEditRegexp.EditValue = source.EsiRegexp;
				textEditRegexp.DataBindings.Add("EditValue", source, "EsiRegexp", false, DataSourceUpdateMode.OnPropertyChanged);
				_lciRegexp = _layoutControl.Root.AddItem("Regexp:", textEditRegexp, _lciXPath, InsertType.Bottom);
				textEditRegexp.SuperTip = new SuperToolTip();
				textEditRegexp.SuperTip.Items.AddTitle("Regexp");
				textEditRegexp.SuperTip.Items.Add("Enter a regular expression that fetches the embedded sources (adresses) from the source. NB: the source can be any xml or text document as long as the matching embedded sources can be obtained by a regular expression.");

				TextEdit textEditEsiNaming = new TextEdit();
				textEditEsiNaming.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "EsiNaming");
				textEditEsiNaming.EditValue = source.EsiNaming;
				textEditEsiNaming.DataBindings.Add("EditValue", source, "EsiNaming", false, DataSourceUpdateMode.OnPropertyChanged);
				_lciEsiNaming = _layoutControl.Root.AddItem("Naming:", textEditEsiNaming, _lciRegexp, InsertType.Bottom);
				textEditEsiNaming.SuperTip = new SuperToolTip();
				textEditEsiNaming.SuperTip.Items.AddTitle("Naming");
				textEditEsiNaming.SuperTip.Items.Add("Specify the naming of the targets for the embedded sources.\nLeave empty for a system generated filename or specify your\nown name using placeholders.\n\nPlaceholders:\n  <#> is replaced by a sequencenumber 1, 2, 3, etc.\n\nOnly if sourcepath is a filename (wildcards allowed):\n   <source> is replaced by the filename of the source;\n   <source#> is replaced by the sequencenumber of the\n      source;\n   <esi> is replaced by the esi-filename in the source;\n   <esi#> is replaced by the sequencenumber of the\n      embedded source item within the source.\n\nLeading zero's:\n   use 0# or 00# to get 01, 02 or 001, 002, etc.");
				// This initial state must match both the Esi branch of SourcePropertyChanged and
				// the General case of the Kind switch below, which set these rows again.
				_lciXPath.ContentVisible = source.Esi;
				_lciRegexp.Visibility = source.Esi ? LayoutVisibility.Always : LayoutVisibility.Never;
				_lciEsiNaming.Visibility = source.Esi ? LayoutVisibility.Always : LayoutVisibility.Never;
			}

			#endregion

			#region Authentication

			// The configuration value must be exactly "Y". The tag list is the path list plus the
			// extra "Auth" tag.
			if (MainConfiguration.GetByKeyAsEnum(MainConfigKey.DisplayAuthenticationSettings).Value == "Y" && "Ep|Hp|Pp|Rx|Rc|Mx|Xc|Xd|Ff|Dd|Xx|Auth|Cc|Ge|Gh|Gp|Mt|Jx|Sd".Contains(transformation.TransformationDef.Tag)) {
                CheckEdit checkEditAuthenticationEnabled = 
                    new CheckEdit {Text = "", AutoSize = true};
                checkEditAuthenticationEnabled.DataBindings.Add("Checked", _source, "AuthenticationEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
                var lciAuth = _layoutControl.Root.AddItem("Authentication:", 
                    checkEditAuthenticationEnabled);
                lciAuth.TextVisible = true;
				checkEditAuthenticationEnabled.SuperTip = new SuperToolTip();
				checkEditAuthenticationEnabled.SuperTip.Items.AddTitle("Authentication");
				checkEditAuthenticationEnabled.SuperTip.Items.Add("Check this if the source requires authentication with a user id and password.");

				// These fields bind to the same Source.UserId and Source.PassWord properties as
				// the login fields of the database section.
				TextEdit textEditUserIdAuth = new TextEdit();
				textEditUserIdAuth.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "UserId");
				textEditUserIdAuth.EditValue = source.UserId;
				textEditUserIdAuth.DataBindings.Add("EditValue", source, "UserId", false, DataSourceUpdateMode.OnPropertyChanged);
				// User id is placed to the right of the checkbox, and Password below User id.
				DevExpress.XtraLayout.LayoutControlItem lciUserIdAuth = _layoutControl.Root.AddItem("User id:", textEditUserIdAuth, lciAuth, InsertType.Right);
				textEditUserIdAuth.SuperTip = new SuperToolTip();
				textEditUserIdAuth.SuperTip.Items.AddTitle("User id");
				textEditUserIdAuth.SuperTip.Items.Add("User id or user name for getting access to the source.");
				_lciUserIdAuth = lciUserIdAuth;

				TextEdit textEditPasswordAuth = new TextEdit();
				textEditPasswordAuth.Properties.PasswordChar = '*';
				textEditPasswordAuth.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "PassWord");
				textEditPasswordAuth.EditValue = source.PassWord;
				textEditPasswordAuth.DataBindings.Add("EditValue", source, "PassWord", false, DataSourceUpdateMode.OnPropertyChanged);
				DevExpress.XtraLayout.LayoutControlItem lciPasswordAuth = _layoutControl.Root.AddItem("Password:", textEditPasswordAuth, lciUserIdAuth, InsertType.Bottom);
				textEditPasswordAuth.SuperTip = new SuperToolTip();
				textEditPasswordAuth.SuperTip.Items.AddTitle("Password");
				textEditPasswordAuth.SuperTip.Items.Add("Password for getting access to the source.");
				_lciPasswordAuth = lciPasswordAuth;

				// When authentication is off, the User id row keeps its space with the editor
				// hidden, while the Password row is removed entirely. The AuthenticationEnabled
				// branch of SourcePropertyChanged applies the same rule.
				lciUserIdAuth.ContentVisible = source.AuthenticationEnabled;
				lciPasswordAuth.Visibility = source.AuthenticationEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
			}

			#endregion

			#region Proxy

			// Proxy fields need the "DisplayProxySettings" setting set to exactly "Y"; the extra "Proxy" tag
			// lets a transformation get proxy fields without a path field.
			if (MainConfiguration.GetByKeyAsEnum(MainConfigKey.DisplayProxySettings).Value == "Y" && "Ep|Hp|Pp|Rx|Rc|Mx|Xc|Xd|Ff|Dd|Xx|Proxy|Cc|Ge|Gh|Gp|Mt|Jx|Sd".Contains(transformation.TransformationDef.Tag)) {
				CheckEdit checkEditProxyEnabled = new CheckEdit();
				checkEditProxyEnabled.DataBindings.Add("Checked", _source, "ProxyEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
				checkEditProxyEnabled.Text = "";
				checkEditProxyEnabled.AutoSize = true;
				DevExpress.XtraLayout.LayoutControlItem lciMainProxy = _layoutControl.Root.AddItem("Proxy:", checkEditProxyEnabled);
				lciMainProxy.TextVisible = true;
				checkEditProxyEnabled.SuperTip = new SuperToolTip();
				checkEditProxyEnabled.SuperTip.Items.AddTitle("Proxy");
				checkEditProxyEnabled.SuperTip.Items.Add("Check this if the source requires access via proxy.");

				TextEdit textProxyAddress = new TextEdit();
				textProxyAddress.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "ProxyAddress");
				textProxyAddress.EditValue = source.ProxyAddress;
				textProxyAddress.DataBindings.Add("EditValue", source, "ProxyAddress", false, DataSourceUpdateMode.OnPropertyChanged);
				DevExpress.XtraLayout.LayoutControlItem lciProxyAddress = _layoutControl.Root.AddItem("Proxy address:", textProxyAddress, lciMainProxy, InsertType.Right);
				_lciProxyAddress = lciProxyAddress;
				textProxyAddress.SuperTip = new SuperToolTip();
				textProxyAddress.SuperTip.Items.AddTitle("Proxy address");
				textProxyAddress.SuperTip.Items.Add("Address (url) of the proxy");

				// Not data-bound. The initial text comes from ProxyPort, and later edits reach the
				// Source through TextEditProxyPortEditValueChanged.
				TextEdit textProxyPort = new TextEdit();
				_textEditProxyPort = textProxyPort;
				textProxyPort.Properties.Mask.EditMask = @"#####";
				textProxyPort.Properties.Mask.MaskType = MaskType.Numeric;
				textProxyPort.EditValue = source.ProxyPort;
				textProxyPort.EditValueChanged += TextEditProxyPortEditValueChanged;
				DevExpress.XtraLayout.LayoutControlItem lciProxyPort = _layoutControl.Root.AddItem("Proxy port:", textProxyPort, lciProxyAddress, InsertType.Bottom);
				_lciProxyPort = lciProxyPort;
				textProxyPort.SuperTip = new SuperToolTip();
				textProxyPort.SuperTip.Items.AddTitle("Proxy port");
				textProxyPort.SuperTip.Items.Add("Port number for the proxy");

				CheckEdit checkEditProxyAuthenticationEnabled = new CheckEdit();
				checkEditProxyAuthenticationEnabled.DataBindings.Add("Checked", _source, "ProxyAuthenticationEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
				checkEditProxyAuthenticationEnabled.Text = "";
				checkEditProxyAuthenticationEnabled.AutoSize = true;
				// Added without a reference item, so the proxy-authentication checkbox starts a
				// new row below the proxy block. The user name goes to its right and the password
				// beneath the user name.
				DevExpress.XtraLayout.LayoutControlItem lciProxyAuth = _layoutControl.Root.AddItem("Proxy auth. enabled:", checkEditProxyAuthenticationEnabled);
				lciProxyAuth.TextVisible = true;
				_lciProxyAuth = lciProxyAuth;
				checkEditProxyAuthenticationEnabled.SuperTip = new SuperToolTip();
				checkEditProxyAuthenticationEnabled.SuperTip.Items.AddTitle("Proxy auth. enabled");
				checkEditProxyAuthenticationEnabled.SuperTip.Items.Add("Check this if the proxy requires authentication with a user id and password.");

				TextEdit textProxyUserName = new TextEdit();
				textProxyUserName.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "ProxyUserName");
				textProxyUserName.EditValue = source.ProxyUserName;
				textProxyUserName.DataBindings.Add("EditValue", source, "ProxyUserName", false, DataSourceUpdateMode.OnPropertyChanged);
				DevExpress.XtraLayout.LayoutControlItem lciProxyUser = _layoutControl.Root.AddItem("Proxy user name:", textProxyUserName, lciProxyAuth, InsertType.Right);
				_lciProxyUser = lciProxyUser;
				textProxyUserName.SuperTip = new SuperToolTip();
				textProxyUserName.SuperTip.Items.AddTitle("Proxy user name");
				textProxyUserName.SuperTip.Items.Add("User id or name to login to the proxy");

				TextEdit textProxyPassword = new TextEdit();
				textProxyPassword.Properties.PasswordChar = '*';
				textProxyPassword.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Source), "ProxyPassword");
				textProxyPassword.EditValue = source.ProxyPassword;
				textProxyPassword.DataBindings.Add("EditValue", source, "ProxyPassword", false, DataSourceUpdateMode.OnPropertyChanged);
				DevExpress.XtraLayout.LayoutControlItem lciProxyPassword = _layoutControl.Root.AddItem("Proxy password:", textProxyPassword, lciProxyUser, InsertType.Bottom);
				_lciProxyPassword = lciProxyPassword;
				textProxyPassword.SuperTip = new SuperToolTip();
				textProxyPassword.SuperTip.Items.AddTitle("Proxy password");
				textProxyPassword.SuperTip.Items.Add("Password to login to the proxy");

				// Worked case: with ProxyEnabled true and ProxyAuthenticationEnabled false, the
				// address, port and auth checkbox are visible while user and password are hidden.
				// With ProxyEnabled false, all of them are hidden whatever the auth flag is. The
				// proxy branches of SourcePropertyChanged repeat these rules.
				lciProxyAddress.ContentVisible = source.ProxyEnabled;
				lciProxyPort.Visibility = source.ProxyEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
				lciProxyAuth.Visibility = source.ProxyEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
				lciProxyUser.Visibility = source.ProxyEnabled && source.ProxyAuthenticationEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
				lciProxyPassword.Visibility = source.ProxyEnabled && source.ProxyAuthenticationEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
			}

			#endregion

			#region OAuth2

			// This list includes "Auth" but not "Mt". The Kind switch at the end also sits inside
			// this test, so for other tags the embedded and path rows keep the visibility set
			// earlier.
			if ("Ep|Hp|Pp|Rx|Rc|Mx|Xc|Xd|Ff|Dd|Xx|Auth|Cc|Ge|Gh|Gp|Jx|Sd".Contains(transformation.TransformationDef.Tag)) {

                #region Restapi

				// Only RestApi and OAuth2 sources get the URL and OAuth2 editors.
				if (_source.Kind == SourceKind.RestApi || _source.Kind == SourceKind.OAuth2) {
					OAuth2Source oAuth2Source = null;
					if (_source.Kind == SourceKind.OAuth2) {
						// An as-cast, so the variable stays null unless the source really is an
						// OAuth2Source. The checks below use that null to choose the data object.
						oAuth2Source = _source as OAuth2Source;
					}

					var textEditUrl = new TextEdit();
					if (oAuth2Source == null) {
						// For a RestApi source the URL binds to RestApiData; for an OAuth2 source
						// it binds to OAuth2SourceData.
						textEditUrl.DataBindings.Add("EditValue", source.RestApiData, "Url", true, DataSourceUpdateMode.OnPropertyChanged);
					} else {
						textEditUrl.DataBindings.Add("EditValue", oAuth2Source.OAuth2SourceData, "Url", true, DataSourceUpdateMode.OnPropertyChanged);
					}
					_layoutControl.Root.AddItem("Url:", textEditUrl);
					textEditUrl.SuperTip = new SuperToolTip();
					textEditUrl.SuperTip.Items.AddTitle("Url");
					textEditUrl.SuperTip.Items.Add("Enter an url.");

					// Verb, headers, body and the OAuth2 switch are built only for plain RestApi
					// sources.
					if (oAuth2Source == null) {
						var lookUpEditVerb = new LookUpEdit();
						lookUpEditVerb.Properties.ShowHeader = false;
						lookUpEditVerb.Properties.ShowFooter = false;
						// A plain list of strings with no value member, so EditValue is the string
						// "GET" or "POST" itself.
						lookUpEditVerb.Properties.DataSource = new List<string> { "GET", "POST" };
						lookUpEditVerb.DataBindings.Add("EditValue", source.RestApiData, "Verb", false, DataSourceUpdateMode.OnPropertyChanged);
						_layoutControl.Root.AddItem("Verb:", lookUpEditVerb);

						var memoEditHeaders = new MemoEdit();
						// A minimum size keeps the multi-line editor at a usable height inside the
						// layout.
						memoEditHeaders.MinimumSize = new Size(50, 50);
						memoEditHeaders.DataBindings.Add("EditValue", source.RestApiData, "Headers", true, DataSourceUpdateMode.OnPropertyChanged);
						_layoutControl.Root.AddItem("Headers:", memoEditHeaders);

						var memoEditBody = new MemoEdit();
						memoEditBody.MinimumSize = new Size(50, 50);
						memoEditBody.DataBindings.Add("EditValue", source.RestApiData, "Body", true, DataSourceUpdateMode.OnPropertyChanged);
						_layoutControl.Root.AddItem("Body:", memoEditBody);

						// Initialised from the current value instead of bound.
						// CheckOAuth2CheckedChanged writes changes back and toggles the three
						// OAuth2 rows.
						var checkEditOAuth2Enabled = new CheckEdit { EditValue = source.RestApiData.OAuth2Enabled, Text = "", AutoSize = true };
						var lciOAuth2Enabled = _layoutControl.Root.AddItem("OAuth2 Enabled:", checkEditOAuth2Enabled);
						lciOAuth2Enabled.TextVisible = true;
						checkEditOAuth2Enabled.SuperTip = new SuperToolTip();
						checkEditOAuth2Enabled.SuperTip.Items.AddTitle("OAuth2 Enabled");
						checkEditOAuth2Enabled.SuperTip.Items.Add("Check this if the rest api needs Oauth2.");
						checkEditOAuth2Enabled.CheckedChanged += CheckOAuth2CheckedChanged;
						_checkOAuth2 = checkEditOAuth2Enabled;
					}

					// Both source kinds use the same three OAuth2 editors; only the Oauth2Data
					// object they bind to differs.
					Oauth2Data oauth2Data;
					if (oAuth2Source != null) {
						oauth2Data = oAuth2Source.OAuth2SourceData.Oauth2Data;
					} else {
						oauth2Data = source.RestApiData.Oauth2Data;
					}

					var textEditOauth2Url = new TextEdit();
					textEditOauth2Url.DataBindings.Add("EditValue", oauth2Data, "Url", true, DataSourceUpdateMode.OnPropertyChanged);
					var lciOauth2Url = _layoutControl.Root.AddItem("OAuth2 Url:", textEditOauth2Url);
					_lciOAuth2Url = lciOauth2Url;
					textEditOauth2Url.SuperTip = new SuperToolTip();
					textEditOauth2Url.SuperTip.Items.AddTitle("OAuth2 Url");
					textEditOauth2Url.SuperTip.Items.Add("Enter an url for OAuth2.");

					var memoEditOauth2Body = new MemoEdit();
					memoEditOauth2Body.MinimumSize = new Size(50, 50);
					memoEditOauth2Body.DataBindings.Add("EditValue", oauth2Data, "Body", true, DataSourceUpdateMode.OnPropertyChanged);
					var lciOauth2Body = _layoutControl.Root.AddItem("OAuth2 Body:", memoEditOauth2Body);
					_lciOauth2Body = lciOauth2Body;

					var checkEditNewToken = new CheckEdit { Text = "", AutoSize = true };
					checkEditNewToken.DataBindings.Add("EditValue", oauth2Data, "GenerateNewToken", false, DataSourceUpdateMode.OnPropertyChanged);
					var lciNewToken = _layoutControl.Root.AddItem("New token for each request:", checkEditNewToken);
					lciNewToken.TextVisible = true;
					checkEditNewToken.SuperTip = new SuperToolTip();
					checkEditNewToken.SuperTip.Items.AddTitle("OAuth2 new token");
					checkEditNewToken.SuperTip.Items.Add("Check this if you want a new token for each request.");
					_lciOAuth2NewToken = lciNewToken;

					// An OAuth2 source always shows the OAuth2 rows. A RestApi source shows them
					// only while OAuth2Enabled is set, and CheckOAuth2CheckedChanged updates them
					// when that changes.
					if (_source.Kind == SourceKind.OAuth2) {
						lciOauth2Url.Visibility = LayoutVisibility.Always;
						lciOauth2Body.Visibility = LayoutVisibility.Always;
						lciNewToken.Visibility = LayoutVisibility.Always;
					} else {
						lciOauth2Url.Visibility = source.RestApiData.OAuth2Enabled ? LayoutVisibility.Always : LayoutVisibility.Never;
						lciOauth2Body.Visibility = source.RestApiData.OAuth2Enabled ? LayoutVisibility.Always : LayoutVisibility.Never;
						lciNewToken.Visibility = source.RestApiData.OAuth2Enabled ? LayoutVisibility.Always : LayoutVisibility.Never;
					}
				}

                #endregion

                // General shows the embedded and path rows. Database hides the embedded rows but
                // keeps the path. RestApi hides both, because the URL editor replaces the path.
                // Kinds without a case, such as OAuth2, keep the visibility set earlier.
                switch (source.Kind) {
					case SourceKind.General:
						if (lciEmbedded != null) {
							lciEmbedded.Visibility = LayoutVisibility.Always;
						}

						if (_lciXPath != null) {
							// As in the Esi handler, only Xpath's content is hidden when Esi is
							// off; the row itself stays.
							_lciXPath.Visibility = LayoutVisibility.Always;
							_lciXPath.ContentVisible = source.Esi;
						}

						// Regexp and Naming follow Esi, so they appear only while embedded sources
						// are switched on.
						if (_lciRegexp != null) {
							_lciRegexp.Visibility = source.Esi ? LayoutVisibility.Always : LayoutVisibility.Never;
						}

						if (_lciEsiNaming != null) {
							_lciEsiNaming.Visibility = source.Esi ? LayoutVisibility.Always : LayoutVisibility.Never;
						}

						if (lciSourcePath != null) {
							lciSourcePath.Visibility = LayoutVisibility.Always;
						}
						break;
					case SourceKind.Database:
						if (lciEmbedded != null) {
							lciEmbedded.Visibility = LayoutVisibility.Never;
						}

						if (_lciXPath != null) {
							_lciXPath.Visibility = LayoutVisibility.Never;
						}

						if (_lciRegexp != null) {
							_lciRegexp.Visibility = LayoutVisibility.Never;
						}

						if (_lciEsiNaming != null) {
							_lciEsiNaming.Visibility = LayoutVisibility.Never;
						}

						if (lciSourcePath != null) {
							lciSourcePath.Visibility = LayoutVisibility.Always;
						}
						break;
					case SourceKind.RestApi:
						if (lciEmbedded != null) {
							lciEmbedded.Visibility = LayoutVisibility.Never;
						}

						if (_lciXPath != null) {
							_lciXPath.Visibility = LayoutVisibility.Never;
						}

						if (_lciRegexp != null) {
							_lciRegexp.Visibility = LayoutVisibility.Never;
						}

						if (_lciEsiNaming != null) {
							_lciEsiNaming.Visibility = LayoutVisibility.Never;
						}

						if (lciSourcePath != null) {
							lciSourcePath.Visibility = LayoutVisibility.Never;
						}

						break;
				}
			}

			#endregion
		}

        /// <summary>
        /// Clean up.
        /// </summary>
        public void CleanUp() {
            // Each detach is null-guarded because only the sections that were actually built have
            // their fields set.
            if (_source != null) {
                _source.PropertyChanged -= SourcePropertyChanged;
            }

            if (_buttonEditSourcePath != null) {
                _buttonEditSourcePath.ButtonClick -= ButtonEditSourcePath_ButtonClick;
            }

            if (_lookUpEditTwitter != null) {
                _lookUpEditTwitter.ButtonClick -= LookUpEditTwitterButtonClick;
                _lookUpEditTwitter.QueryPopUp -= LookUpEditTwitterQueryPopUp;
            }

            if (_textEditServerPort != null) {
                _textEditServerPort.EditValueChanged -= TextEditServerPortEditValueChanged;
            }

            if (_textEditProxyPort != null) {
                _textEditProxyPort.EditValueChanged -= TextEditProxyPortEditValueChanged;
            }

			if (_checkOAuth2 != null) {
				_checkOAuth2.CheckedChanged -= CheckOAuth2CheckedChanged;
			}

			// Disposed last, after every handler has been detached, so no event can reach a
			// disposed layout.
			_layoutControl.Dispose();
        }

		/// <summary>
		/// Wired only for RestApi sources. It copies the switch into RestApiData, then applies the
		/// same visibility rule used at creation to the three OAuth2 rows.
		/// </summary>
		void CheckOAuth2CheckedChanged(object sender, EventArgs e) {
			_source.RestApiData.OAuth2Enabled = _checkOAuth2.Checked;

			_lciOAuth2Url.Visibility = _source.RestApiData.OAuth2Enabled ? LayoutVisibility.Always : LayoutVisibility.Never;
			_lciOauth2Body.Visibility = _source.RestApiData.OAuth2Enabled ? LayoutVisibility.Always : LayoutVisibility.Never;
			_lciOAuth2NewToken.Visibility = _source.RestApiData.OAuth2Enabled ? LayoutVisibility.Always : LayoutVisibility.Never;
        }

        /// <summary>
        /// Example: "8080" stores 8080. "0", a negative number, an empty editor or non-numeric text
        /// all store null, so ProxyPort is never zero or negative.
        /// </summary>
        void TextEditProxyPortEditValueChanged(object sender, EventArgs e) {
            if (int.TryParse(_textEditProxyPort.EditValue?.ToString(), out var port)) {
                _source.ProxyPort = port > 0 ? port : (int?)null;
                return;
            }

            _source.ProxyPort = null;
        }

        /// <summary>
        /// Dispatches on the changed property's name. Each branch repeats the visibility rules
        /// SourceControlsCreate applied when it built the matching section.
        /// </summary>
        void SourcePropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "SourcePath" || e.PropertyName == "AutoLink") {
                // Typing a new path re-runs the path and URL validity checks, so the button state
                // follows the text as it changes.
                SetAutoLinkLayout(_buttonEditSourcePath, _source.AutoLink, BL.Common.IsValidPath(_source.SourcePath, ""), BL.Common.IsValidUrl(_source.SourcePath));
            }

            // The user and password rows need both ProxyEnabled and ProxyAuthenticationEnabled to
            // be set before they are shown.
            if (e.PropertyName == "ProxyAuthenticationEnabled") {
                _lciProxyUser.Visibility = _source.ProxyEnabled && _source.ProxyAuthenticationEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
                _lciProxyPassword.Visibility = _source.ProxyEnabled && _source.ProxyAuthenticationEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
            }

            if (e.PropertyName == "ProxyEnabled") {
                _lciProxyAddress.ContentVisible = _source.ProxyEnabled;
                _lciProxyPort.Visibility = _source.ProxyEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
                _lciProxyAuth.Visibility = _source.ProxyEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
                _lciProxyUser.Visibility = _source.ProxyEnabled && _source.ProxyAuthenticationEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
                _lciProxyPassword.Visibility = _source.ProxyEnabled && _source.ProxyAuthenticationEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
            }

            if (e.PropertyName == "AuthenticationEnabled") {
                _lciUserIdAuth.ContentVisible = _source.AuthenticationEnabled;
                _lciPasswordAuth.Visibility = _source.AuthenticationEnabled ? LayoutVisibility.Always : LayoutVisibility.Never;
            }

			if (e.PropertyName == "DatabaseType") {
				_lciDatabase.Visibility = _source.DatabaseTypeAsEnum == null ? LayoutVisibility.Never : LayoutVisibility.Always;
				_lciServer.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.MsSql || _source.DatabaseTypeAsEnum == DatabaseType.MySql ? LayoutVisibility.Always : LayoutVisibility.Never;
				_lciServerPort.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.MySql ? LayoutVisibility.Always : LayoutVisibility.Never;
				_lciDbPassword.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.Access || _source.DatabaseTypeAsEnum == DatabaseType.Access2007 ? LayoutVisibility.Always : LayoutVisibility.Never;
				_lciWorkgroupfile.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.Access ? LayoutVisibility.Always : LayoutVisibility.Never;
				_lciUserId.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.Access || _source.DatabaseTypeAsEnum == DatabaseType.MsSql || _source.DatabaseTypeAsEnum == DatabaseType.MySql ? LayoutVisibility.Always : LayoutVisibility.Never;
				_lciPassword.Visibility = _source.DatabaseTypeAsEnum == DatabaseType.Access || _source.DatabaseTypeAsEnum == DatabaseType.MsSql || _source.DatabaseTypeAsEnum == DatabaseType.MySql ? LayoutVisibility.Always : LayoutVisibility.Never;
			}

			// Besides toggling the rows, a change of Esi asks the main form to redraw its canvas
			// when a form was supplied.
			if (e.PropertyName == "Esi") {
                _lciXPath.ContentVisible = _source.Esi;
                _lciRegexp.Visibility = _source.Esi ? LayoutVisibility.Always : LayoutVisibility.Never;
                _lciEsiNaming.Visibility = _source.Esi ? LayoutVisibility.Always : LayoutVisibility.Never;
                if (_iFormMain != null) {
                    _iFormMain.RefreshCanvas();
                }
            }
        }

        /// <summary>
        /// Sets the layout for auto link.
        /// </summary>
        private void SetAutoLinkLayout(ButtonEdit buttonEdit, bool autoLink, bool pathValid, bool urlValid) {
            // The editor is null when no path section was built; in that case the call does
            // nothing.
            if (buttonEdit != null) {
                // An auto-linked path is shown in gray italics and made read-only. Otherwise it is
                // shown in regular black text and can be edited.
                buttonEdit.Font = new Font(buttonEdit.Font, autoLink ? FontStyle.Italic : FontStyle.Regular);
                buttonEdit.ForeColor = autoLink ? Color.Gray : Color.Black;
                buttonEdit.Properties.ReadOnly = autoLink;
                // The Common helper adjusts the buttons, given the auto-link flag and whether the
                // text is a valid path or a valid URL.
                Common.SetButtonEditVisibility(buttonEdit, autoLink, pathValid || urlValid);
            }
        }

        private void ButtonEditSourcePath_ButtonClick(object sender, ButtonPressedEventArgs e) {
            var buttonEdit = sender as ButtonEdit;
            if (buttonEdit != null) {
                try {
                    // Explore does nothing while the editor is read-only, which SetAutoLinkLayout
                    // sets for auto-linked paths.
                    if (e.Button.Tag.ToString() == "Explore") {
                        if (!buttonEdit.Properties.ReadOnly) {
                            buttonEdit.EditValue = SourcePathSelect();
                        }
                    } else if (e.Button.Tag.ToString() == "Test") {
                        SourceTest();
                    } else if (e.Button.Tag.ToString() == "Show") {
                        // Show checks and opens DataManager.CurrentSource's path, not _source's.
                        // An invalid path raises an ApplicationException, which the catch below
                        // reports.
                        if (BL.Common.IsValidSourcePath(DataManager.CurrentSource.SourcePath)) {
                            Common.PathOpener(DataManager.CurrentSource.SourcePath ?? "");
                        } else {
                            throw new ApplicationException("Invalid source path or url.");
                        }
                    }
                } catch (Exception exception) {
                    // Any exception from the three branches ends up here as a warning box,
                    // including those SourceTest does not catch itself.
                    XtraMessageBox.Show(BL.Common.ExceptionToString(exception), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void LookUpEditTwitterButtonClick(object sender, ButtonPressedEventArgs e) {
            // Only the check-account button is handled; clicks on the dropdown button pass through
            // unchanged.
            if (e.Button == _ebCheckTw) {
                using (new Common.WaitCursor(_lookUpEditTwitter)) {
                    // An ItemIndex of -1 means no account is selected.
                    if (_lookUpEditTwitter.ItemIndex < 0) {
                        XtraMessageBox.Show("No Twitter account selected", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Indexes _listTwAccounts, the list read when the section was built.
                    var twitterAccount = _listTwAccounts[_lookUpEditTwitter.ItemIndex];
                    // Without a main form there is nowhere to show the result, so no test is run.
                    if (_iFormMain != null) {
                        _iFormMain.ResultsAppendLine(TestTwitterAccount(twitterAccount), true);
                    }
                }
            }
        }

        /// <summary>
        /// Select a Windows file.
        /// </summary>
        private string SourcePathSelect() {
            using (var openFileDialog = new OpenFileDialog()) {
                // Esi sources get an XML or channel filter. Other sources use the filter string
                // stored in the transformation definition's SourceType.
                if (DataManager.CurrentSource.Esi) {
                    openFileDialog.Filter = "Xml-files (*.xml)|*.xml|Channel files (*.chn)|*.chn|All files (*.*)|*.*";
                } else {
                    openFileDialog.Filter = DataManager.CurrentTransformation.TransformationDef.SourceType;
                }

                openFileDialog.Multiselect = false;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.Title = Constants.ApplicationName + " - Select the sourcefile for this source";
                // Existence checks are disabled so the user can enter a pattern or a file that
                // does not exist yet.
                openFileDialog.CheckFileExists = false;
                openFileDialog.CheckPathExists = false;
                try {
                    // new Uri throws a UriFormatException for a relative path; that error is
                    // caught below, leaving the dialog with its defaults.
                    if (!DataManager.CurrentSource.SourcePath.IsNullOrBlanc() && new Uri(DataManager.CurrentSource.SourcePath).IsFile) {
                        // When the sourcepath is a file pattern replace '*' and '?' by arbitrairy characters ('np$' will normally never be in the path).
                        string stringPath = Path.GetFullPath(DataManager.CurrentSource.SourcePath.Replace("?", "np$").Replace("*", "np$"));
                        openFileDialog.InitialDirectory = Path.GetDirectoryName(stringPath);
                        // When a filename exists (after pattern-replacement) then select this file.
                        openFileDialog.FileName = Path.GetFileName(DataManager.CurrentSource.SourcePath);
                    }
                } catch (ArgumentException) {
                    // ignore exception
                } catch (UriFormatException) {
                    // ignore exception
                }
                // When the dialog is cancelled, the current path is returned, so Explore leaves
                // the value unchanged.
                if (openFileDialog.ShowDialog() == DialogResult.OK) {
                    return openFileDialog.FileName;
                }
            }

            return DataManager.CurrentSource.SourcePath;
        }

        private void TextEditServerPortEditValueChanged(object sender, EventArgs e) {
            var textEdit = sender as TextEdit;
            if (textEdit != null) {
                // Uses the same conversion as the proxy port: positive numbers are stored, and
                // everything else becomes null.
                if (int.TryParse(textEdit.EditValue?.ToString(), out var port)) {
                    _source.ServerPort = port > 0 ? port : (int?)null;
                    return;
                }

                _source.ServerPort = null;
            }
        }

        private void LookUpEditTwitterQueryPopUp(object sender, CancelEventArgs e) {
            // A fresh list is read each time the dropdown opens, so accounts added elsewhere
            // appear without rebuilding the form.
            BindingSource bindingSourceLookup = new BindingSource(BL.TwitterAccount.GetAllOrderByAccountName(), null);
            _lookUpEditTwitter.Properties.DataSource = bindingSourceLookup;
        }

        /// <summary>
        /// Load the source.
        /// </summary>
        private void SourceTest() {
            // The download runs synchronously on the UI thread, with a wait cursor shown over the
            // path editor until it finishes.
            using (new Common.WaitCursor(_buttonEditSourcePath)) {
                try {
                    // Downloads the first real path of the current source in SourceOnly mode. The
                    // default cancellation token cannot be cancelled from here.
                    BL.Common.DownloadSource(BL.Common.GetFirstRealSourcePath(DataManager.CurrentSource), DataManager.CurrentSource.TransformationId, "", BL.Common.DownloadMode.SourceOnly, DataManager.CurrentSource, default(CancellationToken), false);
                    XtraMessageBox.Show("Source successfully loaded", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                } catch (OperationCanceledException) {
                    XtraMessageBox.Show("Operation canceled", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                } catch (ApplicationException exe) {
                    XtraMessageBox.Show(exe.Message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Test Twitter account.
        /// </summary>
        /// <param name="twitterAccount">Instance of the Twitter account.</param>
        private static string TestTwitterAccount(DTO.TwitterAccount twitterAccount) {
            // The consumer key and secret come from the main configuration, and the access token
            // pair comes from the selected account. The context is disposed when the result string
            // is returned.
            using (var twitterContext = new CalvoMex.Context(MainConfiguration.GetByKeyAsEnum(MainConfigKey.TwitterConsumerKey).Value, MainConfiguration.GetByKeyAsEnum(MainConfigKey.TwitterConsumerSecret).Value, twitterAccount.AccessToken, twitterAccount.AccessTokenSecret)) {
                return twitterContext.CheckConnection();
            }
        }
        #endregion
    }
}
