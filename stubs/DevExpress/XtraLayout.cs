// Stand-in for DevExpress WinForms (DevExpress.XtraLayout, .Utils, .Converter), which can't be had: a LayoutControl that
// places its items' controls in rows with their captions, members the callers use only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
  /// <summary>
  /// Only Always and Never exist in this stub, whereas DevExpress also has OnlyInCustomization and
  /// OnlyInRuntime.
  /// </summary>
  public enum LayoutVisibility { Always, Never }
  public enum InsertType { Top, Bottom, Left, Right }

  public class Padding
  {
    /// <summary>
    /// The bottom argument is dropped and no Bottom is kept, so bottom padding has no effect here,
    /// unlike DevExpress, whose Padding stores all four sides.
    /// </summary>
    public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; }
    internal int Left { get; }
    internal int Right { get; }
    internal int Top { get; }
  }
}

namespace DevExpress.XtraLayout.Converter
{
  public class LayoutConverter : Component
  {
    public LayoutConverter(IContainer container) { container?.Add(this); }
  }
}

namespace DevExpress.XtraLayout
{
  public enum SizeConstraintsType { Default, Custom }
  public enum TextAlignModeGroup { AlignLocal }

  public class OptionsItemText
  {
    public TextAlignModeGroup TextAlignMode { get; set; }
    public int TextToControlDistance { get; set; } = 5;
  }

  public class LayoutControlCustomizationOptions
  {
    public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
  }

  public class BaseLayoutItem : Component, ISupportInitialize
  {
    string _text = "";
    LayoutVisibility _visibility = LayoutVisibility.Always;
    bool _textVisible = true;
    internal LayoutControlGroup Group;

    internal void Changed() => Group?.Owner?.Arrange();

    public string Name { get; set; } = "";
    public object Tag { get; set; }
    public string CustomizationFormText { get; set; } = "";
    public Point Location { get; set; }
    public Size Size { get; set; }
    public Size TextSize { get; set; }
    /// <summary>
    /// MinSize and SizeConstraintsType are stored but never read in this stub, whereas DevExpress
    /// enforces the minimum size when the constraints type is Custom.
    /// </summary>
    public Size MinSize { get; set; }
    public SizeConstraintsType SizeConstraintsType { get; set; }
    public bool AllowHotTrack { get; set; }
    public Utils.Padding Padding { get; set; }
    public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
    public string Text { get => _text; set { _text = value ?? ""; Changed(); } }
    public bool TextVisible { get => _textVisible; set { _textVisible = value; Changed(); } }
    public LayoutVisibility Visibility { get => _visibility; set { _visibility = value; Changed(); } }

    public void BeginInit() { }
    public void EndInit() { }
  }

  public class LayoutItem : BaseLayoutItem { }

  public class EmptySpaceItem : LayoutItem
  {
    public EmptySpaceItem() { TextVisible = false; }
  }

  /// <summary>One control with its caption.</summary>
  public class LayoutControlItem : LayoutItem
  {
    Control _control;
    bool _contentVisible = true;
    internal Label Caption;

    public Control Control { get => _control; set { _control = value; Changed(); } }
    public bool ContentVisible { get => _contentVisible; set { _contentVisible = value; Changed(); } }
    public int TextToControlDistance { get; set; } = -1;
    /// <summary>
    /// TextLocation, FillControlToClientArea and TrimClientAreaToControl are stored but unused, and
    /// the caption always sits left of the control, unlike DevExpress, which honors each of them.
    /// </summary>
    public Locations TextLocation { get; set; }
    public bool FillControlToClientArea { get; set; } = true;
    public bool TrimClientAreaToControl { get; set; } = true;
    public event EventHandler Click;
    internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
  }

  public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
  {
    readonly LayoutControlGroup _group;
    internal LayoutGroupItemCollection(LayoutControlGroup group) { _group = group; }

    /// <summary>Adds designer items; items on one line (same Y) share a row, left to right.</summary>
    public void AddRange(BaseLayoutItem[] items)
    {
      foreach (var item in items.OrderBy(i => i.Location.Y).ThenBy(i => i.Location.X))
      {
        var row = _group.Rows.FirstOrDefault(r => r[0][0].Location.Y == item.Location.Y && r[0][0].Size.Height > 0);
        if (row != null && item.Size.Height > 0) row.Add(new List<BaseLayoutItem> { item });
        else _group.Rows.Add(new List<List<BaseLayoutItem>> { new List<BaseLayoutItem> { item } });
        Add(item);
      }
    }

    protected override void InsertItem(int index, BaseLayoutItem item)
    {
      base.InsertItem(index, item);
      item.Group = _group;
      if (!_group.Rows.Any(r => r.Any(c => c.Contains(item))))
        _group.Rows.Add(new List<List<BaseLayoutItem>> { new List<BaseLayoutItem> { item } });
      item.Changed();
    }

    protected override void RemoveItem(int index)
    {
      var item = this[index];
      base.RemoveItem(index);
      _group.Forget(item);
      item.Changed();
      item.Group = null;
    }

    protected override void ClearItems()
    {
      foreach (var item in this.ToList()) { _group.Forget(item); item.Group = null; }
      base.ClearItems();
      _group.Owner?.Arrange();
    }
  }

  /// <summary>
  /// The items of a layout, kept as rows of columns of items: Right/Left inserts add a column beside the
  /// base item, Top/Bottom inserts stack in the base item's column.
  /// </summary>
  public class LayoutControlGroup : BaseLayoutItem
  {
    internal readonly List<List<List<BaseLayoutItem>>> Rows = new List<List<List<BaseLayoutItem>>>();
    internal LayoutControl Owner;

    public LayoutControlGroup() { Items = new LayoutGroupItemCollection(this); }

    public LayoutGroupItemCollection Items { get; }
    public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
    public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
    /// <summary>
    /// Neither setting is read, and no group border or caption is ever drawn in this stub, whereas
    /// DevExpress draws them when GroupBordersVisible is true.
    /// </summary>
    public bool GroupBordersVisible { get; set; } = true;

    public LayoutControlItem AddItem(string text, Control control)
    {
      var item = new LayoutControlItem { Text = text, Control = control };
      Items.Add(item);
      return item;
    }

    public LayoutControlItem AddItem(string text, Control control, BaseLayoutItem baseItem, InsertType insertType)
    {
      var item = new LayoutControlItem { Text = text, Control = control };
      Insert(item, baseItem, insertType);
      return item;
    }

    public LayoutItem AddItem(string text, LayoutItem newItem, BaseLayoutItem baseItem, InsertType insertType)
    {
      newItem.Text = text;
      Insert(newItem, baseItem, insertType);
      return newItem;
    }

    void Insert(BaseLayoutItem item, BaseLayoutItem baseItem, InsertType insertType)
    {
      var row = Rows.FirstOrDefault(r => r.Any(c => c.Contains(baseItem)));
      if (row != null)
      {
        var column = row.First(c => c.Contains(baseItem));
        switch (insertType)
        {
          case InsertType.Top: column.Insert(column.IndexOf(baseItem), item); break;
          case InsertType.Bottom: column.Insert(column.IndexOf(baseItem) + 1, item); break;
          case InsertType.Left: row.Insert(row.IndexOf(column), new List<BaseLayoutItem> { item }); break;
          default: row.Insert(row.IndexOf(column) + 1, new List<BaseLayoutItem> { item }); break;
        }
      }
      Items.Add(item);
    }

    internal void Forget(BaseLayoutItem item)
    {
      foreach (var row in Rows) foreach (var column in row) column.Remove(item);
      foreach (var row in Rows) row.RemoveAll(c => c.Count == 0);
      Rows.RemoveAll(r => r.Count == 0);
    }
  }

  /// <summary>Places the items of Root: each row below the previous one, captions aligned in front of the controls.</summary>
  public class LayoutControl : ContainerControl, ISupportInitialize
  {
    LayoutControlGroup _root;
    bool _arranging;

    public LayoutControl()
    {
      AutoScroll = true;
      Root = new LayoutControlGroup { Name = "Root" };
    }

    public LayoutControlGroup Root
    {
      get => _root;
      set
      {
        if (_root != null) _root.Owner = null;
        _root = value;
        if (_root != null) _root.Owner = this;
        Arrange();
      }
    }

    public LayoutControlCustomizationOptions OptionsCustomizationForm { get; } = new LayoutControlCustomizationOptions();
    /// <summary>
    /// Stored only: no customization menu appears on right-click in this stub, unlike DevExpress,
    /// which shows one when this is true.
    /// </summary>
    public bool AllowCustomizationMenu { get; set; } = true;

    internal void Arrange() => PerformLayout();

    protected override void OnLayout(LayoutEventArgs levent)
    {
      base.OnLayout(levent);
      if (_arranging || _root == null || IsDisposed) return;
      _arranging = true;
      try { ArrangeItems(); }
      finally { _arranging = false; }
    }

    static bool IsShown(BaseLayoutItem item) => item.Visibility == LayoutVisibility.Always;

    int ItemHeight(BaseLayoutItem item)
    {
      var ci = item as LayoutControlItem;
      int controlHeight = ci?.Control != null ? ci.Control.Height + 4 : 0;
      return Math.Max(item.Size.Height, controlHeight);
    }

    /// <summary>The fixed width of a column whose controls all have a maximum width, else 0 (column shares the free width).</summary>
    int FixedWidth(List<BaseLayoutItem> column, int captionWidth)
    {
      var items = column.OfType<LayoutControlItem>().Where(IsShown).ToList();
      if (items.Count == 0 || items.Any(i => i.Control == null || i.Control.MaximumSize.Width <= 0)) return 0;
      return items.Max(i => i.Control.MaximumSize.Width + (i.TextVisible ? captionWidth : 0)) + 4;
    }

    void ArrangeItems()
    {
      var pad = _root.Padding;
      int left = (pad?.Left ?? 2) + AutoScrollPosition.X, top = (pad?.Top ?? 2) + AutoScrollPosition.Y;
      int width = Math.Max(0, ClientSize.Width - (pad?.Left ?? 2) - (pad?.Right ?? 2));
      int distance = _root.OptionsItemText.TextToControlDistance;

      var all = _root.Rows.SelectMany(r => r.SelectMany(c => c)).ToList();
      foreach (var ci in all.OfType<LayoutControlItem>())
      {
        if (ci.Control != null && ci.Control.Parent != this) Controls.Add(ci.Control);
        if (ci.Caption == null)
        {
          ci.Caption = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
          var item = ci;
          ci.Caption.Click += (s, e) => item.RaiseClick();
          Controls.Add(ci.Caption);
        }
        ci.Caption.Text = ci.Text;
        ci.AppearanceItemCaption.ApplyTo(ci.Caption);
      }
      foreach (var ci in all.OfType<LayoutControlItem>().Where(i => !IsShown(i)))
      {
        if (ci.Control != null) ci.Control.Visible = false;
        ci.Caption.Visible = false;
      }

      var captioned = all.OfType<LayoutControlItem>().Where(i => IsShown(i) && i.TextVisible).ToList();
      int captionWidth = captioned.Count == 0 ? 0 : captioned.Max(i => TextRenderer.MeasureText(i.Text, i.Caption.Font).Width);

      int y = top;
      foreach (var row in _root.Rows)
      {
        var columns = row.Where(c => c.Any(IsShown)).ToList();
        if (columns.Count == 0) continue;
        int rowHeight = columns.Max(c => c.Where(IsShown).Sum(ItemHeight));
        var fixedWidths = columns.Select(c => FixedWidth(c, captionWidth + distance)).ToList();
        var weights = columns.Select((c, i) => fixedWidths[i] > 0 ? 0 : Math.Max(1, c.Where(IsShown).Max(it => it.Size.Width))).ToList();
        int free = Math.Max(0, width - fixedWidths.Sum());
        int totalWeight = Math.Max(1, weights.Sum());
        int x = left;
        for (int i = 0; i < columns.Count; i++)
        {
          int columnWidth = fixedWidths[i] > 0 ? fixedWidths[i] : free * weights[i] / totalWeight;
          var shown = columns[i].Where(IsShown).ToList();
          int spare = rowHeight - shown.Sum(ItemHeight);
          var filler = shown.LastOrDefault(it => it is EmptySpaceItem) ?? shown.Last();
          int cy = y;
          foreach (var item in shown)
          {
            int h = ItemHeight(item) + (item == filler ? spare : 0);
            if (item is LayoutControlItem ci) Place(ci, new Rectangle(x, cy, columnWidth, h), captionWidth, distance);
            cy += h;
          }
          x += columnWidth;
        }
        y += rowHeight;
      }
    }

    void Place(LayoutControlItem item, Rectangle cell, int captionWidth, int distance)
    {
      cell.Inflate(-2, -2);
      int controlLeft = cell.X;
      item.Caption.Visible = item.TextVisible;
      if (item.TextVisible)
      {
        item.Caption.Bounds = new Rectangle(cell.X, cell.Y, captionWidth, Math.Min(cell.Height, item.Caption.PreferredHeight + 4));
        controlLeft += captionWidth + (item.TextToControlDistance >= 0 ? item.TextToControlDistance : distance);
      }
      var control = item.Control;
      if (control == null) return;
      control.Visible = item.ContentVisible;
      int w = Math.Max(0, cell.Right - controlLeft);
      if (control.MaximumSize.Width > 0) w = Math.Min(w, control.MaximumSize.Width);
      bool stretch = control is XtraEditors.MemoEdit || !(control is XtraEditors.BaseEdit);
      int h = stretch ? cell.Height : Math.Min(cell.Height, control.Height);
      control.Bounds = new Rectangle(controlLeft, cell.Y, w, h);
    }

    void ISupportInitialize.BeginInit() { }
    void ISupportInitialize.EndInit() => Arrange();
  }
}
