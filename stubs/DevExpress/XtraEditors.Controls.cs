// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Controls, .Mask and the namespaces 008_UI only imports), which can't be had: members the callers use only.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
  public enum ButtonPredefines { Ellipsis, Glyph, Combo, Delete, Left, Plus, Close, SpinLeft, SpinLeftDisabled, SpinRight, SpinRightDisabled }
  public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
  public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

  /// <summary>A button shown at the right of a ButtonEdit.</summary>
  public class EditorButton
  {
    bool _visible = true;
    internal event EventHandler Changed;

    public EditorButton(ButtonPredefines kind) { Kind = kind; }
    public EditorButton(ButtonPredefines kind, string toolTip) : this(kind) { ToolTip = toolTip; }
    public EditorButton(ButtonPredefines kind, Image image, SuperToolTip superTip) : this(kind) { Image = image; SuperTip = superTip; }
    /// <summary>
    /// Only kind, caption, width, enabled, visible, image, toolTip, tag and superTip are kept in
    /// this stub. It drops isLeft, imageLocation, shortcut, appearance and enableImageTransparency,
    /// which DevExpress keeps, so a button passed isLeft true still lands on the right here instead
    /// of on the editor's left side.
    /// </summary>
    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
      Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
      : this(kind)
    {
      Caption = caption; Width = width; Enabled = enabled; _visible = visible; Image = image; ToolTip = toolTip; Tag = tag; SuperTip = superTip;
    }

    internal ButtonPredefines Kind { get; }
    internal string Caption { get; } = "";
    internal int Width { get; } = -1;
    internal bool Enabled { get; } = true;
    public bool Visible { get => _visible; set { _visible = value; Changed?.Invoke(this, EventArgs.Empty); } }
    public Image Image { get; set; }
    internal string ToolTip { get; } = "";
    public object Tag { get; set; }
    public SuperToolTip SuperTip { get; set; }

    /// <summary>The text drawn on the button: its caption, else a sign for its kind.</summary>
    internal static string KindText(ButtonPredefines kind, string caption)
    {
      if (!string.IsNullOrEmpty(caption)) return caption;
      switch (kind)
      {
        case ButtonPredefines.Ellipsis: return "...";
        case ButtonPredefines.Combo: return "\u25BE";
        case ButtonPredefines.Delete: case ButtonPredefines.Close: return "\u2715";
        case ButtonPredefines.Plus: return "+";
        case ButtonPredefines.Left: case ButtonPredefines.SpinLeft: case ButtonPredefines.SpinLeftDisabled: return "<";
        case ButtonPredefines.SpinRight: case ButtonPredefines.SpinRightDisabled: return ">";
        default: return "";
      }
    }
  }

  public class EditorButtonCollection : Collection<EditorButton>
  {
    internal event EventHandler Changed;
    public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
    void Raise(object s, EventArgs e) => Changed?.Invoke(this, EventArgs.Empty);
    protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); item.Changed += Raise; Raise(null, null); }
    protected override void RemoveItem(int index) { this[index].Changed -= Raise; base.RemoveItem(index); Raise(null, null); }
    protected override void SetItem(int index, EditorButton item) { base.SetItem(index, item); Raise(null, null); }
    protected override void ClearItems() { foreach (var b in this) b.Changed -= Raise; base.ClearItems(); Raise(null, null); }
  }

  public class ButtonPressedEventArgs : EventArgs
  {
    internal ButtonPressedEventArgs(EditorButton button) { Button = button; }
    public EditorButton Button { get; }
  }

  public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

  public class LookUpColumnInfo
  {
    public LookUpColumnInfo(string fieldName) : this(fieldName, fieldName) { }
    /// <summary>
    /// The caption is ignored in this stub, unlike DevExpress, which keeps it as the column's
    /// header text in the drop-down.
    /// </summary>
    public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; }
    internal string FieldName { get; }
  }

  public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
  {
    public void AddRange(LookUpColumnInfo[] columns) { foreach (var c in columns) Add(c); }
  }
}

namespace DevExpress.XtraEditors.Mask
{
  public enum MaskType { None, Numeric, RegEx }

  public class MaskProperties
  {
    public MaskType MaskType { get; set; }
    public string EditMask { get; set; } = "";
    public bool ShowPlaceHolders { get; set; } = true;
  }
}
