// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Repository), which can't be had: the editors' property bags, members the callers use only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
  /// <summary>Settings of an editor; the editor re-applies them whenever one changes.</summary>
  public class RepositoryItem : Component, ISupportInitialize
  {
    string _nullText = "";
    bool _readOnly;
    internal event EventHandler Changed;
    protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

    public string NullText { get => _nullText; set { _nullText = value; OnChanged(); } }
    public bool ReadOnly { get => _readOnly; set { _readOnly = value; OnChanged(); } }

    public virtual string GetDisplayText(object editValue)
    {
      return editValue == null || editValue is DBNull ? NullText : editValue.ToString();
    }

    public void BeginInit() { }
    public void EndInit() => OnChanged();
  }

  public class RepositoryItemTextEdit : RepositoryItem
  {
    int _maxLength;
    char _passwordChar;
    bool _useSystemPasswordChar;
    /// <summary>
    /// Mask, AllowNullInput and NullValuePrompt are only stored here and the stub's TextEdit never
    /// reads them. Unlike in DevExpress, input is not limited to the mask and no prompt appears in
    /// an empty editor.
    /// </summary>
    public MaskProperties Mask { get; } = new MaskProperties();
    public int MaxLength { get => _maxLength; set { _maxLength = value; OnChanged(); } }
    public char PasswordChar { get => _passwordChar; set { _passwordChar = value; OnChanged(); } }
    public bool UseSystemPasswordChar { get => _useSystemPasswordChar; set { _useSystemPasswordChar = value; OnChanged(); } }
    public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
    public string NullValuePrompt { get; set; } = "";
    public bool NullValuePromptShowForEmptyValue { get; set; }
  }

  public class RepositoryItemMemoEdit : RepositoryItemTextEdit
  {
    bool _acceptsTab, _wordWrap = true;
    ScrollBars _scrollBars = ScrollBars.Vertical;
    public bool AcceptsTab { get => _acceptsTab; set { _acceptsTab = value; OnChanged(); } }
    public bool WordWrap { get => _wordWrap; set { _wordWrap = value; OnChanged(); } }
    public ScrollBars ScrollBars { get => _scrollBars; set { _scrollBars = value; OnChanged(); } }
  }

  public class RepositoryItemButtonEdit : RepositoryItemTextEdit
  {
    TextEditStyles _textEditStyle;
    public RepositoryItemButtonEdit() { Buttons.Changed += (s, e) => OnChanged(); }
    public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    public TextEditStyles TextEditStyle { get => _textEditStyle; set { _textEditStyle = value; OnChanged(); } }
    public event ButtonPressedEventHandler ButtonClick;
    internal void RaiseButtonClick(object editor, EditorButton button) => ButtonClick?.Invoke(editor, new ButtonPressedEventArgs(button));
  }

  public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
  {
    object _dataSource;
    string _displayMember = "", _valueMember = "";
    public object DataSource { get => _dataSource; set { _dataSource = value; OnChanged(); } }
    public string DisplayMember { get => _displayMember; set { _displayMember = value; OnChanged(); } }
    public string ValueMember { get => _valueMember; set { _valueMember = value; OnChanged(); } }
    public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
    /// <summary>
    /// ShowFooter, ShowHeader, AllowDropDownWhenReadOnly and SortColumnIndex are only stored, and
    /// the stub's LookUpEdit never reads them. DevExpress uses them to lay out, open and sort its
    /// drop-down list.
    /// </summary>
    public bool ShowFooter { get; set; }
    public bool ShowHeader { get; set; }
    public DefaultBoolean AllowDropDownWhenReadOnly { get; set; } = DefaultBoolean.Default;
    public int SortColumnIndex { get; set; }
  }

  public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
  {
    public FormatInfo DisplayFormat { get; } = new FormatInfo();
    public FormatInfo EditFormat { get; } = new FormatInfo();
  }

  public class RepositoryItemSpinEdit : RepositoryItemButtonEdit { }

  public class RepositoryItemCheckEdit : RepositoryItem
  {
    string _caption = "";
    public string Caption { get => _caption; set { _caption = value; OnChanged(); } }
  }

  public class RepositoryItemColorPickEdit : RepositoryItemButtonEdit
  {
    public Color[] CustomColors { get; set; } = new Color[0];
    public bool ShowCustomColors { get; set; }
  }

  public class RepositoryItemProgressBar : RepositoryItem
  {
    int _minimum, _maximum = 100;
    public int Minimum { get => _minimum; set { _minimum = value; OnChanged(); } }
    public int Maximum { get => _maximum; set { _maximum = value; OnChanged(); } }
  }

  public class RepositoryItemToggleSwitch : RepositoryItem { }
}
