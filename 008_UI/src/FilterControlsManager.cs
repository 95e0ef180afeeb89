/*
 * Builds a DevExpress layout of editors for the visible properties of one filter and keeps those
 * editors, the filter's Property objects and the visibility of dependent fields in step.
 * FilterControlsCreate picks an editor type from each property's data type, binds its EditValue to
 * the Property, tags both the editor and its layout item with that Property, and then applies the
 * show/hide rules from the current values. Later edits go through BaseEditEditValueChanged into
 * BaseEditValueChanged, which refreshes the preview, checks key lengths and runs the same
 * show/hide rules again. Every rule ends in SetControlVisibility, which finds layout items by the
 * Property in their Tag. CleanUp detaches handlers and disposes the editors, the error provider
 * and the layout control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BL;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DTO;
using DTO.Constants;
using DTO.Enums;
using Filter = DTO.Filter;
using Property = DTO.Property;
using Transformation = DTO.Transformation;

namespace UI
{
    /// <summary>
    /// Owns one LayoutControl for the lifetime of the manager. FilterControlsCreate has to run
    /// before CleanUp, because the error provider that CleanUp disposes is created there.
    /// </summary>
    internal class FilterControlsManager
    {
        private readonly LayoutControl _layoutControl;
        /// <summary>
        /// Set by FilterControlsCreate. The event handlers pass it to BL.Common when they rebuild
        /// combo lists and when they read the OAuth2 mode.
        /// </summary>
        private Filter _filter;
        private readonly IFormMain _iFormMain;
        /// <summary>
        /// Shows validation messages next to editors. It is also passed to BL.Common, so building a
        /// combo list can report errors on that combo.
        /// </summary>
        private ErrorProvider _errorProvider;

        /// <summary>
        /// Holds every editor created, whatever its type. CleanUp uses it to detach
        /// EditValueChanged and dispose each editor.
        /// </summary>
        private readonly List<BaseEdit> _baseEditList;
        private readonly List<FilterMemoControl> _filterMemoControlList;
        /// <summary>
        /// One custom-color palette shared by all color pickers. It is loaded into a picker when
        /// its popup opens and read back when the popup closes, so custom colors added in one
        /// picker show up in the others.
        /// </summary>
        private Color[] _customColors;
        /// <summary>
        /// These typed lists exist only so CleanUp can detach the extra handlers that were attached
        /// to each kind of editor.
        /// </summary>
        private readonly List<ColorPickEdit> _colorPickEdits; 
        private readonly List<LookUpEdit> _lookUpEdits; 
        private readonly List<ButtonEdit> _buttonEditDirectoryList;
        private readonly List<ButtonEdit> _buttonEditFileList;
        /// <summary>
        /// Kept so LookUpEditQueryPopUp can rebuild combo data sources after creation.
        /// </summary>
        private Transformation _transformation;

        public LayoutControl LayoutControl { get { return _layoutControl; } }
        public Filter Filter { get { return _filter; } }

        /// <summary>
        /// Only allocates the layout control and the empty lists. No editors exist until
        /// FilterControlsCreate is called.
        /// </summary>
        public FilterControlsManager(IFormMain iFormMain)
        {
            _iFormMain = iFormMain;

            _layoutControl = new LayoutControl();
            _baseEditList = new List<BaseEdit>();
            _colorPickEdits = new List<ColorPickEdit>();
            _lookUpEdits = new List<LookUpEdit>();
            _filterMemoControlList = new List<FilterMemoControl>();
            _buttonEditDirectoryList = new List<ButtonEdit>();
            _buttonEditFileList = new List<ButtonEdit>();
        }


        /// <summary>
        /// Create controls for current filter
        /// </summary>
        public void FilterControlsCreate(Transformation transformation, Filter filter, ImageCollection imageCollection, Color[] customColors)
        {
            // These fields are read later by the popup and value-changed handlers, so they are
            // stored before any editor is created.
            _transformation = transformation;
            _filter = filter;
            _customColors = customColors;
            
            // Reassigned on every call. A second call without CleanUp in between leaves the
            // earlier provider undisposed, and the readonly layout control is reused.
            _errorProvider = new ErrorProvider(_layoutControl);
            
            try
            {
                // Layout is suspended while items are added, and the finally block resumes it even
                // when an unknown data type throws.
                _layoutControl.SuspendLayout();

                #region Add controls for filter
                // Editors are added in the order of filter.Properties, so that order is the order
                // of the form. Properties whose definition is not Visible get no editor and no
                // layout item.
                foreach (Property property in filter.Properties)
                {
                    if (!property.PropertyDef.Visible)
                        continue;

                    BaseEdit baseEdit;
                    
                    if (property.PropertyDef.DataTypeAsEnum == DataType.Bool)
                    {
                        #region Boolean
                        // Bound to PropertyValueAsBool rather than PropertyValue.
                        // OnPropertyChanged writes every toggle straight back to the Property.
                        baseEdit = new CheckEdit
                            {
                                AutoSize = true,
                                Text = "",
                                DataBindings = { { "EditValue", property, "PropertyValueAsBool", false, DataSourceUpdateMode.OnPropertyChanged } }
                            };
                        #endregion
                    }
                    else if (property.PropertyDef.DataTypeAsEnum == DataType.Color)
                    {
                        #region Color
                        // Not data-bound. The value is parsed from the stored name or hex string
                        // here, and BaseEditValueChanged writes the chosen color's Name back to
                        // PropertyValue.
                        ColorPickEdit colorPickEdit = new ColorPickEdit();
                        colorPickEdit.Properties.ShowCustomColors = true;
                        colorPickEdit.MaximumSize = new Size(250, colorPickEdit.MaximumSize.Height);
                        colorPickEdit.QueryPopUp += ColorPickEditQueryPopUp;
                        colorPickEdit.QueryCloseUp += ColorPickEditQueryCloseUp;
                        colorPickEdit.EditValue = BL.Common.GetColorFromNameOrHexValuestring(property.PropertyValue);
                        _colorPickEdits.Add(colorPickEdit);
                        baseEdit = colorPickEdit;
                        #endregion
                    }
                    else if (property.PropertyDef.DataTypeAsEnum == DataType.Directory)
                    {
                        #region PathToDirectory
                        // The text can be typed or filled in by the directory picker opened from
                        // the button. MaxLength 255 limits typed input.
                        ButtonEdit buttonEdit = new ButtonEdit();
                        buttonEdit.Properties.MaxLength = 255;
                        buttonEdit.Properties.ButtonClick += ButtonEditDirectory_ButtonClick;
                        buttonEdit.DataBindings.Add("EditValue", property, "PropertyValue", false, DataSourceUpdateMode.OnPropertyChanged);
                        _buttonEditDirectoryList.Add(buttonEdit);
                        baseEdit = buttonEdit;
                        #endregion
                    }
                    else if (property.PropertyDef.DataTypeAsEnum == DataType.DropDown)
                    {
                        #region Combo
                        // The item list comes from BL.Common based on the transformation and
                        // filter. LookUpEditQueryPopUp rebuilds it each time the popup opens, so
                        // it follows the filter's state at that moment rather than at creation.
                        LookUpEdit lookup = new LookUpEdit();
                        lookup.MaximumSize = new Size(250, lookup.MaximumSize.Height);
                        lookup.Properties.ShowHeader = false;
                        lookup.Properties.ShowFooter = false;
                        lookup.Properties.DataSource = BL.Common.GetComboDataSourceForFilter(transformation, filter, property.PropertyDefNameAsEnum, lookup, _errorProvider);
                        lookup.Properties.DisplayMember = "Column1"; // Automatically generated when using an anonymous type as data source
                        lookup.Properties.ValueMember = "Column1"; // Automatically generated when using an anonymous type as data source
                        lookup.QueryPopUp += LookUpEditQueryPopUp;
                        lookup.DataBindings.Add("EditValue", property, "PropertyValue", false, DataSourceUpdateMode.OnPropertyChanged);
                        _lookUpEdits.Add(lookup);
                        baseEdit = lookup;
                        #endregion
                    }
                    else if (property.PropertyDef.DataTypeAsEnum == DataType.DropDownList)
                    {
                        // A fixed list taken from the comma-separated Items string, for example
                        // "a,b,c" gives three entries; pieces are not trimmed, so "a, b" gives "
                        // b". It is not added to _lookUpEdits, so it gets no popup refresh and no
                        // extra cleanup.
                        LookUpEdit lookup = new LookUpEdit();
                        lookup.MaximumSize = new Size(250, lookup.MaximumSize.Height);
                        lookup.Properties.ShowHeader = false;
                        lookup.Properties.ShowFooter = false;
                        lookup.Properties.DataSource = property.PropertyDef.Items.Split(',');
                        
                        lookup.DataBindings.Add("EditValue", property, "PropertyValue", false, DataSourceUpdateMode.OnPropertyChanged);
                        baseEdit = lookup;
                    }
                    else if (property.PropertyDef.DataTypeAsEnum == DataType.File)
                    {
                        #region PathToFile
                        // Same as the directory editor, except the button opens a file picker.
                        ButtonEdit buttonEdit = new ButtonEdit();
                        buttonEdit.Properties.MaxLength = 255;
                        buttonEdit.Properties.ButtonClick += ButtonEditFile_ButtonClick;
                        buttonEdit.DataBindings.Add("EditValue", property, "PropertyValue", false, DataSourceUpdateMode.OnPropertyChanged);
                        _buttonEditFileList.Add(buttonEdit);
                        baseEdit = buttonEdit;
                        #endregion
                    }
                    else if (property.PropertyDef.DataTypeAsEnum == DataType.Integer)
                    {
                        #region NumberInteger
                        // The numeric mask "d" accepts whole numbers only. The width is capped at
                        // 70 pixels, while the height keeps the control's default maximum.
                        SpinEdit spinEdit = new SpinEdit();
                        spinEdit.Properties.Mask.MaskType = MaskType.Numeric;
                        spinEdit.Properties.Mask.EditMask = @"d";
                        spinEdit.MaximumSize = new Size(70, spinEdit.MaximumSize.Height);
                        spinEdit.DataBindings.Add("EditValue", property, "PropertyValue", false, DataSourceUpdateMode.OnPropertyChanged);
                        baseEdit = spinEdit;
                        #endregion
                    }
                    else if (property.PropertyDef.DataTypeAsEnum == DataType.Memo)
                    {
                        #region TextMultiLine
                        // The 50x50 minimum gives the multi-line editor room. Memo editors later
                        // get an extra column of buttons from FilterAddMemoButtons.
                        baseEdit = new MemoEdit
                        {
                            MinimumSize = new Size(50, 50),
                            DataBindings = { { "EditValue", property, "PropertyValue", false, DataSourceUpdateMode.OnPropertyChanged } }
                        };
                        #endregion
                    }
                    else if (property.PropertyDef.DataTypeAsEnum == DataType.Password)
                    {
                        #region TextPassword
                        TextEdit textEdit = new TextEdit();
                        // Masks the typed text in every password field. Only EncKey and
                        // EncInitializationVector get extra masks and length checks below.
                        textEdit.Properties.UseSystemPasswordChar = true;
                        textEdit.Properties.MaxLength = 255;
                        textEdit.DataBindings.Add("EditValue", property, "PropertyValue", false, DataSourceUpdateMode.OnPropertyChanged);
                        baseEdit = textEdit;

                        // The EncKey value may be 8 to 32 characters. The stored value is checked
                        // once at creation, so a saved key of 5 characters shows "at least 8" as
                        // soon as the form opens.
                        if (property.PropertyDefNameAsEnum == PropertyDefName.EncKey)
                        {
                            textEdit.Properties.Mask.MaskType = MaskType.RegEx;
                            textEdit.Properties.Mask.EditMask = @"[!-~]+"; // Printable characters
                            textEdit.Properties.Mask.ShowPlaceHolders = false;
                            textEdit.Properties.MaxLength = 32;

                            // Validate the value because EditMask only filters key presses (acting on KeyPressPreview event)
                            // and pasted strings can still be of incorrect length.
                            if (property.PropertyValue.Length < 8)
                            {
                                _errorProvider.SetError(textEdit, "Key should be at least 8 characters");
                            }

                            if (property.PropertyValue.Length > 32)
                            {
                                _errorProvider.SetError(textEdit, "Key should be maximum 32 characters");
                            }
                        }
                        
                        // The initialization vector may be 8 to 16 characters, for example a
                        // stored value of 20 characters gets the "maximum 16" error.
                        if (property.PropertyDefNameAsEnum == PropertyDefName.EncInitializationVector)
                        {
                            if (property.PropertyValue.Length < 8)
                            {
                                _errorProvider.SetError(textEdit, "Key should be at least 8 characters");
                            }

                            if (property.PropertyValue.Length > 16)
                            {
                                _errorProvider.SetError(textEdit, "Key should be maximum 16 characters");
                            }
                        }
                        
                        // The mask and the MaxLength of 16 are set after the length checks. The
                        // checks above read PropertyValue, not the editor, so this order does not
                        // change their result.
                        if (property.PropertyDefNameAsEnum == PropertyDefName.EncInitializationVector)
                        {
                            textEdit.Properties.Mask.MaskType = MaskType.RegEx;
                            textEdit.Properties.Mask.EditMask = @"[!-~]+"; // Printable characters
                            textEdit.Properties.Mask.ShowPlaceHolders = false;
                            textEdit.Properties.MaxLength = 16;
                        }
                        #endregion
                    }
                    else if (property.PropertyDef.DataTypeAsEnum == DataType.String)
                    {
                        #region Text
                        baseEdit = new TextEdit
                            {
                                DataBindings = { { "EditValue", property, "PropertyValue", false, DataSourceUpdateMode.OnPropertyChanged } }
                            };
                        #endregion
                    }
                    else
                    {
                        // Any DataType without a branch stops the whole build. The finally block
                        // still resumes layout, but editors already created stay in the lists.
                        throw new ApplicationException("Unknown datatype in property");
                    }
                    // An empty NullText shows a null value as a blank box instead of a
                    // placeholder.
                    baseEdit.Properties.NullText = "";

                    // The Tag is how every handler and SetControlVisibility find the Property
                    // behind a control. Clearing it would make those handlers silently do nothing.
                    baseEdit.Tag = property;
                    baseEdit.EditValueChanged += BaseEditEditValueChanged;
                    _baseEditList.Add(baseEdit);
                    
                    // A colon is added unless the label already ends in "?", ":)" or ":(", so
                    // "Host" becomes "Host:" while "Overwrite?" stays as it is.
                    string labelText = property.PropertyDef.Label.Trim();
                    if (!labelText.EndsWith("?") && !labelText.EndsWith(":)") && !labelText.EndsWith(":("))
                    {
                        labelText = labelText + ":";
                    }
                    LayoutControlItem layoutControlItem = _layoutControl.Root.AddItem(labelText, baseEdit);
                    // The layout item gets the same Property tag. SetControlVisibility reads it to
                    // hide or show the labelled row.
                    layoutControlItem.Tag = property;

                    // Runs after the memo's own item exists, because the button column is placed
                    // relative to that item.
                    if (baseEdit is MemoEdit)
                    {
                        FilterAddMemoButtons(_layoutControl, layoutControlItem, baseEdit, imageCollection);
                    }

                    layoutControlItem.TextVisible = true;
                    // The tooltip repeats the untrimmed label as its title and puts the
                    // definition's Tooltip text under it.
                    baseEdit.SuperTip = new SuperToolTip();
                    baseEdit.SuperTip.Items.AddTitle(property.PropertyDef.Label);
                    baseEdit.SuperTip.Items.Add(property.PropertyDef.Tooltip);
                }
                #endregion

                #region Set visibility of controls
                // Runs only after all items exist, because the rules look up layout items. It
                // walks every property, including ones with no editor, and applies the rule for
                // each controlling property in the order of filter.Properties.
                foreach (Property property in filter.Properties)
                {
                    // Several rules touch the same fields. For example, ExecutionMode and
                    // CacheMode both set ExpirationInterval, so whichever of them comes later in
                    // filter.Properties decides the starting visibility of that field.
                    if (property.PropertyDefNameAsEnum == PropertyDefName.EncAlgorithm)
                        SetEncryptionAlgorithmControls(_layoutControl, property.PropertyValue);
                    
                    if (property.PropertyDefNameAsEnum == PropertyDefName.EsOauth2Mode)
                        SetOauth2ModeControls(_layoutControl, property.PropertyValue);
                    
                    if (property.PropertyDefNameAsEnum == PropertyDefName.EsDownloadMode)
                        SetEsDownloadModeControls(_layoutControl, property.PropertyValue);

                    if (property.PropertyDefNameAsEnum == PropertyDefName.SearchMode)
                        SetFindAndReplaceControls(_layoutControl, property.PropertyValue);

                    if (property.PropertyDefNameAsEnum == PropertyDefName.EsSaveMode)
                        SetSaveModeControls(_layoutControl, property.PropertyValue);

                    if (property.PropertyDefNameAsEnum == PropertyDefName.ExecutionMode)
                        SetExecutionModeControls(_layoutControl, property.PropertyValue);

                    if (property.PropertyDefNameAsEnum == PropertyDefName.CacheMode)
                        SetCacheModeControls(_layoutControl, property.PropertyValue);
                    
                }
                #endregion
            }
            finally
            {
                _layoutControl.ResumeLayout();
            }
        }
        
        /// <summary>
        /// Shows the file picker starting from the current value and puts its result into the
        /// editor. The data binding then copies it to the Property.
        /// </summary>
        void ButtonEditFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var buttonEdit = sender as ButtonEdit;
            if (buttonEdit != null)
            {
                var property = buttonEdit.Tag as Property;
                if (property != null)
                {
                    buttonEdit.EditValue = Common.FilePicker(buttonEdit, property.PropertyValue, "Select a file for " + property.PropertyDef.Label);
                }
            }
        }

        /// <summary>
        /// When the directory picker returns null, the current value is kept, so a cancelled dialog
        /// does not clear the path.
        /// </summary>
        void ButtonEditDirectory_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var buttonEdit = sender as ButtonEdit;
            if (buttonEdit != null)
            {
                var property = buttonEdit.Tag as Property;
                if (property != null)
                {
                    buttonEdit.EditValue = Common.DirectoryPicker(property.PropertyValue, true) ?? buttonEdit.EditValue;
                }
            }
        }

        /// <summary>
        /// Detaches every handler attached in FilterControlsCreate before the controls are
        /// disposed. After this, the manager cannot be used again, because the readonly layout
        /// control has been disposed.
        /// </summary>
        public void CleanUp()
        {
            foreach (var buttonEdit in _buttonEditFileList)
            {
                buttonEdit.Properties.ButtonClick -= ButtonEditFile_ButtonClick;
            }
            _buttonEditFileList.Clear();

            foreach (var buttonEdit in _buttonEditDirectoryList)
            {
                buttonEdit.Properties.ButtonClick -= ButtonEditDirectory_ButtonClick;
            }
            _buttonEditDirectoryList.Clear();
            
            foreach (var lookUpEdit in _lookUpEdits)
            {
                lookUpEdit.QueryPopUp -= LookUpEditQueryPopUp;
            }
            _lookUpEdits.Clear();

            foreach (var colorEdit in _colorPickEdits)
            {
                colorEdit.QueryPopUp -= ColorPickEditQueryPopUp;
                colorEdit.QueryCloseUp -= ColorPickEditQueryCloseUp;
            }
            _colorPickEdits.Clear();

            // Every editor, including the color pickers and lookups cleared above, is disposed
            // here through the shared list.
            foreach (BaseEdit baseEdit in _baseEditList)
            {
                baseEdit.EditValueChanged -= BaseEditEditValueChanged;
                baseEdit.Dispose();
            }
            _baseEditList.Clear();

            // Each memo control releases its own resources through its CleanUp method.
            foreach (var filterMemoControl in _filterMemoControlList)
            {
                filterMemoControl.CleanUp();    
            }
            _filterMemoControlList.Clear();

            _errorProvider.Dispose();
            _layoutControl.Dispose();
        }
        
        /// <summary>
        /// Replaces the data source right before the list opens, so a combo whose items depend on
        /// other properties shows choices that match their current values.
        /// </summary>
        void LookUpEditQueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var lookUpEdit = sender as LookUpEdit;
            if (lookUpEdit != null)
            {
                var property = lookUpEdit.Tag as Property;
                if (property != null)
                {
                    lookUpEdit.Properties.DataSource = BL.Common.GetComboDataSourceForFilter(_transformation, _filter, property.PropertyDefNameAsEnum, lookUpEdit, _errorProvider);
                }
            }
        }

        /// <summary>
        /// Copies the picker's custom colors, including any added while the popup was open, into
        /// the shared palette.
        /// </summary>
        void ColorPickEditQueryCloseUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var colorEdit = sender as ColorPickEdit;
            if (colorEdit != null)
            {
                _customColors = colorEdit.Properties.CustomColors;
            }

        }

        /// <summary>
        /// Loads the shared palette before the popup shows, so every color picker offers the same
        /// custom colors.
        /// </summary>
        void ColorPickEditQueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var colorEdit = sender as ColorPickEdit;
            if (colorEdit != null)
            {
                colorEdit.Properties.CustomColors = _customColors;
            }
        }

        /// <summary>
        /// Shared handler for every editor. It works out the Property from the sender's Tag and
        /// ignores senders that have no Property.
        /// </summary>
        void BaseEditEditValueChanged(object sender, EventArgs e)
        {
            var edit = sender as BaseEdit;
            if (edit != null)
            {
                var property = edit.Tag as Property;
                if (property != null)
                {
                    BaseEditValueChanged(_filter, property, _layoutControl, edit);
                }
            }
        }


        /// <summary>
        /// Value of baseEdit has been changed
        /// </summary>
        void BaseEditValueChanged(Filter filter, Property property, LayoutControl layoutControl, BaseEdit control)
        {
            // The error is cleared first, so a fixed value loses its old message. Each check below
            // then sets a new error only if the value is still out of range.
            _errorProvider.SetError(control, ""); // reset error for control
            // Called before the checks, so the preview refreshes even when a check below fails or
            // throws.
            _iFormMain.PreviewAutoRefresh();

            // Any exception from the rules below, such as a cast of a non-string EditValue or a
            // null value, is shown as an error on the edited control instead of being thrown.
            try
            {
                if (property.PropertyDefNameAsEnum == PropertyDefName.EncAlgorithm)
                    SetEncryptionAlgorithmControls(layoutControl, (string)control.EditValue);

                if (property.PropertyDefNameAsEnum == PropertyDefName.EsOauth2Mode)
                    SetOauth2ModeControls(layoutControl, (string)control.EditValue);
                
                // The download-mode rule sets the OAuth2 fields itself. For "restapi" the
                // OAuth2-mode rule then runs again with the stored EsOauth2Mode, so the URL and
                // client fields follow that mode.
                if (property.PropertyDefNameAsEnum == PropertyDefName.EsDownloadMode)
                {
                    SetEsDownloadModeControls(layoutControl, (string)control.EditValue);
                    if ((string)control.EditValue == "restapi")
                    {
                        SetOauth2ModeControls(layoutControl, filter.GetPropertyByEnum(PropertyDefName.EsOauth2Mode).PropertyValue);
                    }

                }
                                        

                // The same 8 to 32 check as at creation, but it reads the editor's live EditValue.
                // A 40-character paste gets "maximum 32" even though the mask filters only key
                // presses.
                if (property.PropertyDefNameAsEnum == PropertyDefName.EncKey)
                {
                    var value = (string)control.EditValue;
                    if (value.Length < 8)
                    {
                        _errorProvider.SetError(control, "Key should be at least 8 characters");
                    }
                    if (value.Length > 32)
                    {
                        _errorProvider.SetError(control, "Key should be maximum 32 characters");
                    }
                }

                // The same 8 to 16 check as at creation, applied to the live value.
                if (property.PropertyDefNameAsEnum == PropertyDefName.EncInitializationVector)
                {
                    var value = (string)control.EditValue;
                    if (value.Length < 8)
                    {
                        _errorProvider.SetError(control, "Key should be at least 8 characters");
                    }
                    if (value.Length > 16)
                    {
                        _errorProvider.SetError(control, "Key should be maximum 16 characters");
                    }
                }

                if (property.PropertyDefNameAsEnum == PropertyDefName.SearchMode)
                    SetFindAndReplaceControls(layoutControl, (string)control.EditValue);

                // Color editors are not data-bound, so the chosen color is stored here as
                // Color.Name. That is a name like "Red" for known colors and a hex ARGB string for
                // others.
                if (property.PropertyDef.DataTypeAsEnum == DataType.Color)
                {
                    var colorPickEdit = control as ColorPickEdit;
                    if (colorPickEdit != null)
                    {
                        property.PropertyValue = colorPickEdit.Color.Name;
                    }
                }

                if (property.PropertyDefNameAsEnum == PropertyDefName.EsSaveMode)
                    SetSaveModeControls(layoutControl, (string)control.EditValue);
                    
                if (property.PropertyDefNameAsEnum == PropertyDefName.ExecutionMode)
                    SetExecutionModeControls(layoutControl, (string)control.EditValue);

                if (property.PropertyDefNameAsEnum == PropertyDefName.CacheMode)
                    SetCacheModeControls(layoutControl, (string)control.EditValue);
            }
            catch (Exception ex)
            {
                _errorProvider.SetError(control, ex.Message);
            }
        }

        
        /// <summary>
        /// Adds the memo's button column to the right of its row and keeps a reference to the
        /// FilterMemoControl so CleanUp can release it.
        /// </summary>
        void FilterAddMemoButtons(LayoutControl layoutControl, LayoutControlItem lciProperty, BaseEdit baseEdit, ImageCollection imageCollection)
        {
            // Use empty item to put new layout item after memo on right column
            var itemEmpty = new EmptySpaceItem();
            // The empty space item is inserted to the right of the memo's layout item and serves
            // as an anchor for the button column.
            LayoutItem liEmpty = layoutControl.Root.AddItem("", itemEmpty, lciProperty, InsertType.Right);

            FilterMemoControl filterMemoControl = new FilterMemoControl();
            filterMemoControl.Create(lciProperty, baseEdit, imageCollection);
            _filterMemoControlList.Add(filterMemoControl);
            
            // Putting the buttons above the empty item places them at the top of the right-hand
            // column, beside the memo.
            var lci = layoutControl.Root.AddItem("", filterMemoControl.ButtonEdit, liEmpty, InsertType.Top);
            // Copies the memo's Property tag, so SetControlVisibility hides and shows the buttons
            // together with the memo.
            lci.Tag = lciProperty.Tag;
            lci.TextVisible = false;
            // The width allows 24 pixels per button, for example 72 for three buttons. A height of
            // 0 sets no height limit.
            filterMemoControl.ButtonEdit.MaximumSize = new Size(24 * filterMemoControl.ButtonEdit.Properties.Buttons.Count, 0);
        }


        /// <summary>
        /// The comparison ignores case, so "Custom" and "CUSTOM" both show the OAuth2 URL, client
        /// id and client secret. Any other mode hides them.
        /// </summary>
        void SetOauth2ModeControls(LayoutControl layoutControl, string propertyValue)
        {
            bool visibility = (propertyValue.ToLower() == "custom");
            SetControlVisibility(layoutControl, visibility,
                new List<PropertyDefName> { PropertyDefName.ApiOauth2Url, PropertyDefName.EsOauth2ClientId, PropertyDefName.EsOauth2ClientSecret });
        }

        void SetEncryptionAlgorithmControls(LayoutControl layoutControl, string propertyValue)
        {
            // Key, IV, URL and information fields are shown for every algorithm except Base64, which has no key.
            bool visibility = (propertyValue.ToLower() != EncryptionAlgorithm.Base64.ToString().ToLower());
            SetControlVisibility(layoutControl, visibility, new List<PropertyDefName> { PropertyDefName.EncryptionAlgorithmInformation, PropertyDefName.EncKey, PropertyDefName.EncInitializationVector, PropertyDefName.EncryptionURL });
        }

        /// <summary>
        /// Three branches: the Simple constant hides every Elasticsearch field, the Parameter
        /// constant shows only EsBulkSize, and any other value shows them all, including the three
        /// OAuth2 fields, whatever the OAuth2 mode is.
        /// </summary>
        void SetEsDownloadModeControls(LayoutControl layoutControl, string propertyValue)
        {
            if (propertyValue.ToLower() == DownloadModeConstants.Simple)
            { // simple
                SetControlVisibility(layoutControl, false,
                    new List<PropertyDefName>
                        {
                            PropertyDefName.EsBulkSize, 
                            PropertyDefName.EsHost, 
                            PropertyDefName.EsPort, 
                            PropertyDefName.EsIndex, 
                            PropertyDefName.EsOauth2Mode,
                            PropertyDefName.ApiOauth2Url,
                            PropertyDefName.EsOauth2ClientId,
                            PropertyDefName.EsOauth2ClientSecret
                        });
            }
            else if (propertyValue.ToLower() == DownloadModeConstants.Parameter)
            { // parameter download
                SetControlVisibility(layoutControl, true,
                    new List<PropertyDefName>
                        {
                            PropertyDefName.EsBulkSize
                        });
                SetControlVisibility(layoutControl, false,
                    new List<PropertyDefName>
                        {
                            PropertyDefName.EsHost,
                            PropertyDefName.EsPort,
                            PropertyDefName.EsIndex,
                            PropertyDefName.EsOauth2Mode,
                            PropertyDefName.ApiOauth2Url,
                            PropertyDefName.EsOauth2ClientId,
                            PropertyDefName.EsOauth2ClientSecret
                        });
            }
            else
            { // number download
                SetControlVisibility(layoutControl, true,
                    new List<PropertyDefName>
                        {
                            PropertyDefName.EsBulkSize,
                            PropertyDefName.EsHost,
                            PropertyDefName.EsPort,
                            PropertyDefName.EsIndex,
                            PropertyDefName.EsOauth2Mode,
                            PropertyDefName.ApiOauth2Url,
                            PropertyDefName.EsOauth2ClientId,
                            PropertyDefName.EsOauth2ClientSecret
                        });
            }
        }

        /// <summary>
        /// The find-and-replace field is shown only for the "normal" and "extended" search modes,
        /// in any case. Any other value hides it.
        /// </summary>
        void SetFindAndReplaceControls(LayoutControl layoutControl, string propertyValue)
        {
            if (propertyValue.ToLower() == "normal" ||
                propertyValue.ToLower() == "extended")
            {
                SetControlVisibility(layoutControl, true,
                    new List<PropertyDefName> { PropertyDefName.FindAndReplace });
            }
            else
            {
                SetControlVisibility(layoutControl, false,
                    new List<PropertyDefName> { PropertyDefName.FindAndReplace });
            }
        }

        /// <summary>
        /// Any save mode other than "embed in parent" shows the sub-folder fields. For "embed in
        /// parent" they are hidden.
        /// </summary>
        void SetSaveModeControls(LayoutControl layoutControl, string propertyValue)
        {
            bool visibility = (propertyValue.ToLower() != "embed in parent");
            SetControlVisibility(layoutControl, visibility, new List<PropertyDefName> { PropertyDefName.SubFolder, PropertyDefName.SubFolderRelativeTo });
        }

        void SetExecutionModeControls(LayoutControl layoutControl, string propertyValue)
        {
            // Schedule time and both cache fields are shown only for "once". This rule also shows
            // ExpirationInterval no matter what the cache mode is, so the order of rules matters.
            bool visibility = (propertyValue.ToLower() == "once");
            SetControlVisibility(layoutControl, visibility, new List<PropertyDefName> { PropertyDefName.ScheduleTime, PropertyDefName.CacheMode, PropertyDefName.ExpirationInterval });
        }

        void SetCacheModeControls(LayoutControl layoutControl, string propertyValue)
        {
            // ExpirationInterval is visible only in "time" mode.
            bool visibility = (propertyValue.ToLower() == "time");
            SetControlVisibility(layoutControl, visibility, new List<PropertyDefName> { PropertyDefName.ExpirationInterval });
        }


        /// <summary>
        /// Looks only at items placed directly in the root group. Items with no Property tag, such
        /// as the memo's empty space item, are skipped. Matching items are set to Always or Never,
        /// and names not in the list are left as they are.
        /// </summary>
        void SetControlVisibility(LayoutControl layoutControl, bool visibility, List<PropertyDefName> propertyDefNames)
        {
            foreach (var bli in layoutControl.Root.Items)
            {
                var layoutControlItem = bli as LayoutControlItem;
                if (layoutControlItem != null)
                {
                    var property = (Property)layoutControlItem.Tag;
                    if (property != null)
                    {
                        // The same Property can tag more than one item, such as a memo and its
                        // buttons. Every matching item is changed, not just the first one found.
                        if (propertyDefNames.Contains(property.PropertyDefNameAsEnum.Value))
                        {
                            layoutControlItem.Visibility = visibility ? LayoutVisibility.Always : LayoutVisibility.Never;
                        }
                    }

                }
            }
        }

    }
}
