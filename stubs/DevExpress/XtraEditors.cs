// Stand-in for DevExpress WinForms (DevExpress.XtraEditors), which can't be had: forms, containers and editors built on
// System.Windows.Forms controls, members the callers use only.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public enum ImageLocation { Default, MiddleCenter, BottomCenter }
  public enum SplitPanelVisibility { Both, Panel1, Panel2 }

  public class XtraForm : Form
  {
    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
  }

  public class XtraUserControl : UserControl { }

  public static class XtraMessageBox
  {
    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
  }

  public class LabelControl : Label { }

  public class SimpleButton : Button
  {
    public SimpleButton() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
    public AppearanceObject Appearance { get; } = new AppearanceObject();
    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    SuperToolTip _superTip;
    public SuperToolTip SuperTip { get => _superTip; set { _superTip = value; ToolTipController.DefaultController.SetToolTip(this, value); } }
  }

  public class PanelControl : Panel, ISupportInitialize
  {
    BorderStyles _borderStyle = BorderStyles.Default;
    public PanelControl() { base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }
    /// <summary>
    /// Every style other than NoBorder maps to the same single-line WinForms border in this stub,
    /// while DevExpress draws each border style its own way.
    /// </summary>
    public new BorderStyles BorderStyle
    {
      get => _borderStyle;
      set { _borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
    }
    public void BeginInit() { }
    public void EndInit() { }
  }

  public class GroupControl : GroupBox, ISupportInitialize
  {
    public void BeginInit() { }
    public void EndInit() { }
  }

  public class XtraScrollableControl : Panel
  {
    public XtraScrollableControl() { AutoScroll = true; Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
    public AppearanceObject Appearance { get; } = new AppearanceObject();
    public bool AlwaysScrollActiveControlIntoView { get; set; } = true;
  }

  public class SplitGroupPanel : Panel
  {
    internal Action<int> MinSizeSetter;
    int _minSize;
    public int MinSize { get => _minSize; set { _minSize = value; MinSizeSetter?.Invoke(value); } }
  }

  /// <summary>A SplitContainer whose two panels are SplitGroupPanels filling the real splitter panels.</summary>
  public class SplitContainerControl : SplitContainer, ISupportInitialize
  {
    int _position = -1;
    public SplitContainerControl()
    {
      Panel1 = new SplitGroupPanel { Dock = DockStyle.Fill, MinSizeSetter = v => Panel1MinSize = v };
      Panel2 = new SplitGroupPanel { Dock = DockStyle.Fill, MinSizeSetter = v => Panel2MinSize = v };
      base.Panel1.Controls.Add(Panel1);
      base.Panel2.Controls.Add(Panel2);
      SplitterMoved += (s, e) => _position = SplitterDistance;
    }

    public new SplitGroupPanel Panel1 { get; }
    public new SplitGroupPanel Panel2 { get; }

    /// <summary>True puts the panels side by side (left/right).</summary>
    public bool Horizontal
    {
      get => Orientation == Orientation.Vertical;
      set => Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
    }

    public int SplitterPosition
    {
      get => SplitterDistance;
      set { _position = value; ApplyPosition(); }
    }

    public SplitPanelVisibility PanelVisibility
    {
      get => Panel1Collapsed ? SplitPanelVisibility.Panel2 : Panel2Collapsed ? SplitPanelVisibility.Panel1 : SplitPanelVisibility.Both;
      set { Panel1Collapsed = value == SplitPanelVisibility.Panel2; Panel2Collapsed = value == SplitPanelVisibility.Panel1; }
    }

    void ApplyPosition()
    {
      if (_position < 0) return;
      int total = Horizontal ? Width : Height;
      int max = total - SplitterWidth - Panel2MinSize;
      if (max < Panel1MinSize) return;
      SplitterDistance = Math.Max(Panel1MinSize, Math.Min(_position, max));
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      ApplyPosition();
    }


    void ISupportInitialize.BeginInit() { }
    void ISupportInitialize.EndInit() => ApplyPosition();
  }

  /// <summary>
  /// Base of the editors: a container around one WinForms control that holds the value (EditValue) and
  /// raises EditValueChanged, so WinForms data binding works on the name "EditValue".
  /// A Panel, not a bare Control: under Mono a multi-line TextBox docked in a bare Control shrinks to one line.
  /// </summary>
  public class BaseEdit : Panel, ISupportInitialize
  {
    object _editValue;
    bool _pushing;
    SuperToolTip _superTip;
    protected Control Inner;

    protected BaseEdit(RepositoryItem properties)
    {
      PropertiesCore = properties;
      properties.Changed += (s, e) => ApplyProperties();
      SetStyle(ControlStyles.Selectable, true);
      Size = new Size(100, 20);
    }

    internal RepositoryItem PropertiesCore { get; }
    public RepositoryItem Properties => PropertiesCore;
    /// <summary>
    /// StyleController is only stored and nothing here applies it, whereas DevExpress takes the
    /// editor's appearance from the assigned style controller.
    /// </summary>
    public object StyleController { get; set; }
    public ToolTipController ToolTipController { get; set; }

    public SuperToolTip SuperTip
    {
      get => _superTip;
      set { _superTip = value; UpdateToolTip(); }
    }

    [Bindable(true)]
    public virtual object EditValue
    {
      get => _editValue;
      set
      {
        if (Equals(_editValue, value)) return;
        _editValue = value;
        ShowValue();
        OnEditValueChanged();
      }
    }

    public event EventHandler EditValueChanged;
    protected virtual void OnEditValueChanged() => EditValueChanged?.Invoke(this, EventArgs.Empty);

    /// <summary>Puts the inner control inside and forwards its mouse, key and drag events.</summary>
    protected void Host(Control inner)
    {
      Inner = inner;
      inner.Dock = DockStyle.Fill;
      Controls.Add(inner);
      inner.MouseEnter += (s, e) => { UpdateToolTip(true); OnMouseEnter(e); };
      inner.MouseLeave += (s, e) => OnMouseLeave(e);
      inner.MouseDown += (s, e) => OnMouseDown(e);
      inner.Click += (s, e) => OnClick(e);
      inner.DoubleClick += (s, e) => OnDoubleClick(e);
      inner.KeyDown += (s, e) => OnKeyDown(e);
      inner.DragEnter += (s, e) => OnDragEnter(e);
      inner.DragOver += (s, e) => OnDragOver(e);
      inner.DragDrop += (s, e) => OnDragDrop(e);
      ApplyProperties();
    }

    /// <summary>Shows the current EditValue in the inner control.</summary>
    void ShowValue()
    {
      _pushing = true;
      try { ShowValueCore(_editValue); }
      finally { _pushing = false; }
    }

    protected virtual void ShowValueCore(object value) { }

    /// <summary>Takes a value the user entered in the inner control.</summary>
    protected void TakeValue(object value)
    {
      if (_pushing || Equals(_editValue, value)) return;
      _editValue = value;
      OnEditValueChanged();
    }

    protected virtual void ApplyProperties() { }

    void UpdateToolTip(bool showing = false)
    {
      if (Inner == null) return;
      var controller = ToolTipController ?? ToolTipController.DefaultController;
      if (showing) controller.RaiseBeforeShow(this, _superTip);
      controller.SetToolTip(Inner, _superTip);
    }

    public override bool AllowDrop
    {
      get => base.AllowDrop;
      set { base.AllowDrop = value; if (Inner != null) Inner.AllowDrop = value; }
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      Inner?.Focus();
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);
      ApplyProperties();
    }

    public void BeginInit() { }
    public void EndInit() { ApplyProperties(); ShowValue(); }
  }

  public class TextEdit : BaseEdit
  {
    public TextEdit() : this(new RepositoryItemTextEdit()) { }
    protected TextEdit(RepositoryItem properties) : this(properties, new TextBox()) { }

    protected TextEdit(RepositoryItem properties, Control inner) : base(properties)
    {
      Host(inner);
      inner.TextChanged += (s, e) => TakeValue(TextToValue(inner.Text));
    }

    public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)PropertiesCore;

    protected virtual object TextToValue(string text) => text;

    protected override void ShowValueCore(object value)
    {
      Inner.Text = value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    public override string Text
    {
      get => Inner?.Text ?? "";
      set => EditValue = value;
    }

    protected override void ApplyProperties()
    {
      if (Inner is TextBox tb)
      {
        var p = Properties;
        tb.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
        if (tb.PasswordChar != p.PasswordChar) tb.PasswordChar = p.PasswordChar;
        if (tb.UseSystemPasswordChar != p.UseSystemPasswordChar) tb.UseSystemPasswordChar = p.UseSystemPasswordChar;
        tb.ReadOnly = p.ReadOnly || (p is RepositoryItemButtonEdit be && be.TextEditStyle == TextEditStyles.DisableTextEditor);
      }
    }
  }

  public class MemoEdit : TextEdit
  {
    public MemoEdit() : base(new RepositoryItemMemoEdit(), new TextBox { Multiline = true, AutoSize = false, ScrollBars = ScrollBars.Vertical }) { Size = new Size(100, 96); }
    public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)PropertiesCore;
    public bool UseOptimizedRendering { get; set; }

    protected override void ApplyProperties()
    {
      base.ApplyProperties();
      var tb = (TextBox)Inner;
      tb.AcceptsTab = Properties.AcceptsTab;
      tb.WordWrap = Properties.WordWrap;
      tb.ScrollBars = Properties.ScrollBars;
      tb.AcceptsReturn = true;
    }
  }

  /// <summary>A text editor with a row of buttons (Properties.Buttons) on its right.</summary>
  public class ButtonEdit : TextEdit
  {
    readonly FlowLayoutPanel _buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };

    public ButtonEdit() : this(new RepositoryItemButtonEdit(), new TextBox()) { }

    protected ButtonEdit(RepositoryItemButtonEdit properties, Control inner) : base(properties, inner)
    {
      Controls.Add(_buttonPanel);
      BuildButtons();
      properties.Buttons.Changed += (s, e) => BuildButtons();
    }

    public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)PropertiesCore;

    public event ButtonPressedEventHandler ButtonClick
    {
      add => Properties.ButtonClick += value;
      remove => Properties.ButtonClick -= value;
    }

    void BuildButtons()
    {
      _buttonPanel.Controls.Clear();
      foreach (var eb in Properties.Buttons.Where(b => b.Visible))
      {
        var button = new SmallButton
        {
          Caption = eb.Image == null ? EditorButton.KindText(eb.Kind, eb.Caption) : "",
          Image = eb.Image,
          Enabled = eb.Enabled,
          Margin = Padding.Empty,
          Height = 20,
          Width = eb.Width > 0 ? eb.Width : string.IsNullOrEmpty(eb.Caption) ? 24 : TextRenderer.MeasureText(eb.Caption, Font).Width + 10,
          Padding = Padding.Empty,
        };
        var current = eb;
        button.Click += (s, e) => Properties.RaiseButtonClick(this, current);
        var tip = eb.SuperTip != null && eb.SuperTip.Items.Count > 0 ? eb.SuperTip.ToString() : eb.ToolTip;
        if (!string.IsNullOrEmpty(tip)) ToolTipHolder.SetToolTip(button, tip);
        _buttonPanel.Controls.Add(button);
      }
      if (Properties.TextEditStyle == TextEditStyles.HideTextEditor) Inner.Visible = false;
      Inner.BringToFront();
    }

    static readonly ToolTip ToolTipHolder = new ToolTip();

    /// <summary>A button that draws its caption itself (Mono leaves the text out on a button only 20 pixels high).</summary>
    class SmallButton : Button
    {
      public string Caption = "";
      protected override void OnPaint(PaintEventArgs e)
      {
        base.OnPaint(e);
        TextRenderer.DrawText(e.Graphics, Caption, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
          TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
      }
    }
  }

  /// <summary>A drop-down list over Properties.DataSource; EditValue is the ValueMember of the chosen row.</summary>
  public class LookUpEdit : ButtonEdit
  {
    class Row
    {
      public object Item;
      public string Text;
      public override string ToString() => Text;
    }

    IBindingList _boundList;

    /// <summary>
    /// The drop-down is a plain ComboBox list with one text per row, and Columns only supply a
    /// fallback display member. DevExpress instead shows the rows in a multi-column popup built
    /// from Columns.
    /// </summary>
    public LookUpEdit() : base(new RepositoryItemLookUpEdit(), new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList })
    {
      Combo.SelectedIndexChanged += (s, e) => TakeValue(Combo.SelectedItem is Row r ? ValueOf(r.Item) : null);
      Combo.DropDown += (s, e) =>
      {
        var args = new CancelEventArgs();
        QueryPopUp?.Invoke(this, args);
        if (args.Cancel) BeginInvoke((MethodInvoker)(() => Combo.DroppedDown = false));
      };
    }

    ComboBox Combo => (ComboBox)Inner;
    public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)PropertiesCore;
    public event CancelEventHandler QueryPopUp;

    public int ItemIndex
    {
      get => Combo.SelectedIndex;
      set => Combo.SelectedIndex = value < Combo.Items.Count ? value : -1;
    }

    public object GetColumnValue(string fieldName)
    {
      return Combo.SelectedItem is Row r ? Field(r.Item, fieldName) : null;
    }

    static object Field(object item, string name)
    {
      if (item == null || string.IsNullOrEmpty(name)) return item;
      var prop = TypeDescriptor.GetProperties(item)[name];
      return prop != null ? prop.GetValue(item) : null;
    }

    object ValueOf(object item) => Field(item, Properties.ValueMember);

    string DisplayOf(object item)
    {
      var member = !string.IsNullOrEmpty(Properties.DisplayMember) ? Properties.DisplayMember : Properties.Columns.FirstOrDefault()?.FieldName;
      return Convert.ToString(Field(item, member), CultureInfo.CurrentCulture);
    }

    protected override object TextToValue(string text) => Combo.SelectedItem is Row r ? ValueOf(r.Item) : null;

    protected override void ShowValueCore(object value)
    {
      int index = -1;
      for (int i = 0; i < Combo.Items.Count; i++)
        if (Equals(ValueOf(((Row)Combo.Items[i]).Item), value)) { index = i; break; }
      Combo.SelectedIndex = index;
    }

    protected override void ApplyProperties()
    {
      if (Combo == null) return;
      var list = Properties.DataSource as IBindingList;
      if (_boundList != list)
      {
        if (_boundList != null) _boundList.ListChanged -= ListChanged;
        _boundList = list;
        if (_boundList != null) _boundList.ListChanged += ListChanged;
      }
      Fill();
      Combo.Enabled = Enabled && !Properties.ReadOnly;
    }

    void ListChanged(object sender, ListChangedEventArgs e) => Fill();

    /// <summary>Refills the rows from the data source and re-selects the row of the current value.</summary>
    void Fill()
    {
      var value = EditValue;
      var source = Properties.DataSource is IListSource ls ? ls.GetList() : Properties.DataSource as IEnumerable;
      Combo.BeginUpdate();
      Combo.Items.Clear();
      if (source != null)
        foreach (var item in source)
          Combo.Items.Add(new Row { Item = item, Text = DisplayOf(item) });
      Combo.EndUpdate();
      ShowValueCore(value);
    }
  }

  public class CheckEdit : BaseEdit
  {
    public CheckEdit() : base(new RepositoryItemCheckEdit())
    {
      var box = new CheckBox();
      Host(box);
      box.CheckedChanged += (s, e) => { TakeValue(box.Checked); CheckedChanged?.Invoke(this, e); };
      box.CheckStateChanged += (s, e) => CheckStateChanged?.Invoke(this, e);
      EditValue = false;
    }

    CheckBox Box => (CheckBox)Inner;
    public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)PropertiesCore;
    public event EventHandler CheckedChanged;
    public event EventHandler CheckStateChanged;

    public bool Checked
    {
      get => Box.Checked;
      set => EditValue = value;
    }

    public override string Text
    {
      get => Properties.Caption;
      set => Properties.Caption = value;
    }

    protected override void ShowValueCore(object value) => Box.Checked = value is bool b ? b : value is string s && bool.TryParse(s, out var v) && v;

    protected override void ApplyProperties()
    {
      if (Inner == null) return;
      Box.Text = Properties.Caption;
      Box.AutoCheck = !Properties.ReadOnly;
    }
  }

  public class SpinEdit : BaseEdit
  {
    public SpinEdit() : base(new RepositoryItemSpinEdit())
    {
      var box = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue };
      Host(box);
      box.ValueChanged += (s, e) => TakeValue(box.Value);
    }

    public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)PropertiesCore;

    protected override void ShowValueCore(object value)
    {
      decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out var d);
      ((NumericUpDown)Inner).Value = d;
    }

    protected override void ApplyProperties()
    {
      if (Inner != null) ((NumericUpDown)Inner).ReadOnly = Properties.ReadOnly;
    }
  }

  public class TimeEdit : BaseEdit
  {
    public TimeEdit() : base(new RepositoryItemTimeEdit())
    {
      var picker = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };
      Host(picker);
      picker.ValueChanged += (s, e) => TakeValue(picker.Value);
    }

    public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)PropertiesCore;
    public DateTime Time
    {
      get => EditValue is DateTime d ? d : DateTime.MinValue;
      set => EditValue = value;
    }

    protected override void ShowValueCore(object value)
    {
      if (value is DateTime d && d >= DateTimePicker.MinimumDateTime) ((DateTimePicker)Inner).Value = d;
    }

    protected override void ApplyProperties()
    {
      if (Inner == null) return;
      var picker = (DateTimePicker)Inner;
      // Only DisplayFormat changes the picker's format. EditFormat is never read in this stub,
      // while DevExpress uses it for the text shown during editing.
      if (!string.IsNullOrEmpty(Properties.DisplayFormat.FormatString))
      {
        picker.Format = DateTimePickerFormat.Custom;
        picker.CustomFormat = Properties.DisplayFormat.FormatString;
      }
      picker.Enabled = Enabled && !Properties.ReadOnly;
    }
  }

  /// <summary>Shows a colour; a click opens a ColorDialog (QueryPopUp before, QueryCloseUp after).</summary>
  public class ColorPickEdit : BaseEdit
  {
    /// <summary>
    /// A click opens the WinForms ColorDialog as a modal window, whereas DevExpress drops a colour
    /// palette down from the editor.
    /// </summary>
    public ColorPickEdit() : base(new RepositoryItemColorPickEdit())
    {
      var swatch = new Button { FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft };
      Host(swatch);
      swatch.Click += (s, e) => PickColor();
      EditValue = Color.Empty;
    }

    public new RepositoryItemColorPickEdit Properties => (RepositoryItemColorPickEdit)PropertiesCore;
    public event CancelEventHandler QueryPopUp;
    public event CancelEventHandler QueryCloseUp;

    public Color Color
    {
      get => EditValue is Color c ? c : Color.Empty;
      set => EditValue = value;
    }

    void PickColor()
    {
      var args = new CancelEventArgs();
      QueryPopUp?.Invoke(this, args);
      if (args.Cancel || Properties.ReadOnly) return;
      using (var dialog = new ColorDialog { Color = Color, FullOpen = Properties.ShowCustomColors })
      {
        dialog.CustomColors = (Properties.CustomColors ?? new Color[0]).Select(c => c.R | c.G << 8 | c.B << 16).ToArray();
        var result = dialog.ShowDialog(FindForm());
        Properties.CustomColors = dialog.CustomColors.Select(i => Color.FromArgb(i & 0xFF, (i >> 8) & 0xFF, (i >> 16) & 0xFF)).ToArray();
        QueryCloseUp?.Invoke(this, new CancelEventArgs());
        if (result == DialogResult.OK) TakeValueAndShow(dialog.Color);
      }
    }

    void TakeValueAndShow(Color color)
    {
      TakeValue(color);
      ShowValueCore(color);
    }

    protected override void ShowValueCore(object value)
    {
      var color = value is Color c ? c : Color.Empty;
      Inner.BackColor = color.IsEmpty ? SystemColors.Window : color;
      Inner.ForeColor = color.GetBrightness() < 0.5f && !color.IsEmpty ? Color.White : Color.Black;
      Inner.Text = color.IsEmpty ? "" : color.IsNamedColor ? color.Name : "#" + (color.ToArgb() & 0xFFFFFF).ToString("X6");
    }
  }

  public class ProgressBarControl : BaseEdit
  {
    public ProgressBarControl() : base(new RepositoryItemProgressBar())
    {
      Host(new ProgressBar());
      EditValue = 0;
    }

    public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)PropertiesCore;

    protected override void ShowValueCore(object value)
    {
      var bar = (ProgressBar)Inner;
      int v = value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
      bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, v));
    }

    protected override void ApplyProperties()
    {
      if (Inner == null) return;
      var bar = (ProgressBar)Inner;
      bar.Minimum = Properties.Minimum;
      bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
    }
  }
}
