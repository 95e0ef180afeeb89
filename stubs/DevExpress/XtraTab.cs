// Stand-in for DevExpress WinForms (DevExpress.XtraTab, .ViewInfo, .Buttons), which can't be had: a tab control that
// draws its page headers and custom header buttons itself, members the callers use only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Buttons
{
  public class CustomHeaderButton
  {
    bool _visible;
    internal event EventHandler Changed;

    public CustomHeaderButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, ImageLocation imageLocation,
      Image image, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
    {
      // imageLocation, image, appearance and enableImageTransparency are ignored, so a button
      // shows only its caption or kind text, unlike DevExpress, which also draws the image.
      Kind = kind; Caption = caption; Width = width; Enabled = enabled; _visible = visible; ToolTip = toolTip; Tag = tag; SuperTip = superTip;
    }

    internal ButtonPredefines Kind { get; }
    internal string Caption { get; }
    internal int Width { get; }
    internal bool Enabled { get; }
    internal string ToolTip { get; }
    public object Tag { get; }
    internal SuperToolTip SuperTip { get; }
    public bool Visible { get => _visible; set { _visible = value; Changed?.Invoke(this, EventArgs.Empty); } }
  }

  public class CustomHeaderButtonCollection : Collection<CustomHeaderButton>
  {
    internal event EventHandler Changed;
    public void AddRange(CustomHeaderButton[] buttons) { foreach (var b in buttons) Add(b); }
    void Raise(object s, EventArgs e) => Changed?.Invoke(this, EventArgs.Empty);
    protected override void InsertItem(int index, CustomHeaderButton item) { base.InsertItem(index, item); item.Changed += Raise; Raise(null, null); }
    protected override void RemoveItem(int index) { this[index].Changed -= Raise; base.RemoveItem(index); Raise(null, null); }
  }
}

namespace DevExpress.XtraTab.ViewInfo
{
  public class XtraTabHitInfo
  {
    public XtraTabPage Page { get; internal set; }
  }

  public class CustomHeaderButtonEventArgs : EventArgs
  {
    internal CustomHeaderButtonEventArgs(CustomHeaderButton button) { Button = button; }
    public CustomHeaderButton Button { get; }
  }

  public delegate void CustomHeaderButtonEventHandler(object sender, CustomHeaderButtonEventArgs e);
}

namespace DevExpress.XtraTab
{
  public enum TabHeaderLocation { Top, Left, Right, Bottom }
  [Flags] public enum TabButtons { None = 0, Prev = 1, Next = 2 }
  public enum TabButtonShowMode { Always, Never }
  public enum TabOrientation { Horizontal }

  public class XtraTabPage : Panel
  {
    int _imageIndex = -1;
    /// <summary>
    /// Only a repaint follows here and no header image is ever drawn, unlike DevExpress, which
    /// shows the image from Images at this index.
    /// </summary>
    public int ImageIndex { get => _imageIndex; set { _imageIndex = value; (Parent as XtraTabControl)?.Invalidate(); } }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      (Parent as XtraTabControl)?.Invalidate();
    }
  }

  public class TabPageChangedEventArgs : EventArgs
  {
    internal TabPageChangedEventArgs(XtraTabPage page) { Page = page; }
    public XtraTabPage Page { get; }
  }

  public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

  /// <summary>The pages of an XtraTabControl, in header order.</summary>
  public class XtraTabPageCollection : IEnumerable<XtraTabPage>
  {
    readonly XtraTabControl _owner;
    readonly List<XtraTabPage> _pages = new List<XtraTabPage>();
    internal XtraTabPageCollection(XtraTabControl owner) { _owner = owner; }

    public int Count => _pages.Count;
    public XtraTabPage this[int index] => _pages[index];
    internal int IndexOf(XtraTabPage page) => _pages.IndexOf(page);

    public void Add(XtraTabPage page) => Insert(_pages.Count, page);

    public void Insert(int index, XtraTabPage page)
    {
      _pages.Insert(Math.Max(0, Math.Min(index, _pages.Count)), page);
      _owner.PageAdded(page);
    }

    public void Remove(XtraTabPage page)
    {
      if (_pages.Remove(page)) _owner.PageRemoved(page);
    }

    /// <summary>Moves a page to a new position in the header order.</summary>
    public void Move(int newIndex, XtraTabPage page)
    {
      if (!_pages.Remove(page)) return;
      _pages.Insert(Math.Max(0, Math.Min(newIndex, _pages.Count)), page);
      _owner.Invalidate();
    }

    public IEnumerator<XtraTabPage> GetEnumerator() => _pages.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>Headers in one line at the top (page captions, then the custom header buttons at the right); the selected page fills the rest.</summary>
  public class XtraTabControl : Control, ISupportInitialize
  {
    const int HeaderHeight = 22;
    XtraTabPage _selected;
    readonly ToolTip _toolTip = new ToolTip();

    public XtraTabControl()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
      TabPages = new XtraTabPageCollection(this);
      CustomHeaderButtons.Changed += (s, e) => Invalidate();
      Size = new Size(300, 200);
    }

    public XtraTabPageCollection TabPages { get; }
    public CustomHeaderButtonCollection CustomHeaderButtons { get; } = new CustomHeaderButtonCollection();
    /// <summary>
    /// HeaderLocation, HeaderAutoFill, HeaderButtons, MultiLine, BorderStyle, HeaderOrientation and
    /// Images are stored but never read, so headers are always drawn in one row at the top, without
    /// images or Prev/Next buttons, unlike DevExpress, which honors each setting.
    /// </summary>
    public TabHeaderLocation HeaderLocation { get; set; }
    public DefaultBoolean HeaderAutoFill { get; set; }
    public TabButtons HeaderButtons { get; set; }
    public TabButtonShowMode HeaderButtonsShowMode { get; set; }
    public ImageCollection Images { get; set; }
    public DefaultBoolean MultiLine { get; set; }
    public BorderStyles BorderStyle { get; set; }
    public TabOrientation HeaderOrientation { get; set; }

    public event TabPageChangedEventHandler SelectedPageChanged;
    public event CustomHeaderButtonEventHandler CustomHeaderButtonClick;

    public XtraTabPage SelectedTabPage
    {
      get => _selected;
      set
      {
        if (value == _selected || (value != null && TabPages.IndexOf(value) < 0)) return;
        _selected = value;
        foreach (var page in TabPages) page.Visible = page == _selected;
        Invalidate();
        SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(value));
      }
    }

    public XtraTabHitInfo CalcHitInfo(Point point)
    {
      var info = new XtraTabHitInfo();
      foreach (var (page, rect) in PageHeaders())
        if (rect.Contains(point)) info.Page = page;
      return info;
    }

    internal void PageAdded(XtraTabPage page)
    {
      page.Visible = false;
      page.Bounds = PageBounds;
      page.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      Controls.Add(page);
      if (_selected == null) SelectedTabPage = page;
      Invalidate();
    }

    internal void PageRemoved(XtraTabPage page)
    {
      Controls.Remove(page);
      if (_selected == page)
      {
        _selected = null;
        SelectedTabPage = TabPages.FirstOrDefault();
        if (_selected == null) SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(null));
      }
      Invalidate();
    }

    Rectangle PageBounds => new Rectangle(1, HeaderHeight + 1, Math.Max(0, Width - 2), Math.Max(0, Height - HeaderHeight - 2));

    protected override void OnLayout(LayoutEventArgs levent)
    {
      foreach (var page in TabPages) page.Bounds = PageBounds;
      base.OnLayout(levent);
    }

    string HeaderText(CustomHeaderButton b) => EditorButton.KindText(b.Kind, b.Caption);

    IEnumerable<(CustomHeaderButton, Rectangle)> ButtonHeaders()
    {
      int x = Width - 2;
      foreach (var b in CustomHeaderButtons.Where(b => b.Visible).Reverse())
      {
        int w = b.Width > 0 ? b.Width : TextRenderer.MeasureText(HeaderText(b), Font).Width + 10;
        x -= w;
        yield return (b, new Rectangle(x, 2, w, HeaderHeight - 4));
      }
    }

    IEnumerable<(XtraTabPage, Rectangle)> PageHeaders()
    {
      int x = 2;
      foreach (var page in TabPages)
      {
        int w = TextRenderer.MeasureText(page.Text ?? "", Font).Width + 12;
        yield return (page, new Rectangle(x, 0, w, HeaderHeight));
        x += w;
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      var g = e.Graphics;
      g.DrawRectangle(SystemPens.ControlDark, 0, HeaderHeight, Width - 1, Height - HeaderHeight - 1);
      foreach (var (page, rect) in PageHeaders())
      {
        bool selected = page == _selected;
        using (var brush = new SolidBrush(selected ? SystemColors.Window : SystemColors.Control))
          g.FillRectangle(brush, rect);
        g.DrawRectangle(SystemPens.ControlDark, rect.X, rect.Y, rect.Width, rect.Height - (selected ? 0 : 1));
        TextRenderer.DrawText(g, page.Text, Font, rect, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
      }
      foreach (var (button, rect) in ButtonHeaders())
      {
        ControlPaint.DrawButton(g, rect, button.Enabled ? ButtonState.Normal : ButtonState.Inactive);
        TextRenderer.DrawText(g, HeaderText(button), Font, rect, button.Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        foreach (var (button, rect) in ButtonHeaders())
          if (rect.Contains(e.Location) && button.Enabled)
          {
            CustomHeaderButtonClick?.Invoke(this, new CustomHeaderButtonEventArgs(button));
            base.OnMouseDown(e);
            return;
          }
        var page = CalcHitInfo(e.Location).Page;
        if (page != null) SelectedTabPage = page;
      }
      base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      var hit = ButtonHeaders().FirstOrDefault(b => b.Item2.Contains(e.Location)).Item1;
      var tip = hit == null ? null : hit.SuperTip != null && hit.SuperTip.Items.Count > 0 ? hit.SuperTip.ToString() : hit.ToolTip;
      if (_toolTip.GetToolTip(this) != (tip ?? "")) _toolTip.SetToolTip(this, tip);
    }

    void ISupportInitialize.BeginInit() { }
    void ISupportInitialize.EndInit() { }
  }
}
