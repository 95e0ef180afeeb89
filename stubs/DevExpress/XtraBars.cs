// Stand-in for DevExpress WinForms (DevExpress.XtraBars), which can't be had: bar items, links, popup menus and the bar
// manager built on System.Windows.Forms tool strips, members the callers use only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
  public enum BarItemVisibility { Always, Never }
  public enum BarButtonStyle { Default, Check }

  public class BarShortcut
  {
    public BarShortcut(Keys key) { }
  }

  public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

  public class ItemClickEventArgs : EventArgs
  {
    internal ItemClickEventArgs(BarItem item) { Item = item; }
    public BarItem Item { get; }
  }

  /// <summary>
  /// A command. It shows through the tool strip items made for its links (ribbon groups, menus, status bar); every
  /// change of caption, glyph, enabled state, visibility or down state is copied onto them at once.
  /// </summary>
  public class BarItem : Component
  {
    readonly List<ToolStripItem> _views = new List<ToolStripItem>();
    string _caption = "";
    Image _glyph, _largeGlyph;
    bool _enabled = true;
    BarItemVisibility _visibility;
    SuperToolTip _superTip;
    string _hint = "";

    public event ItemClickEventHandler ItemClick;

    public int Id { get; set; }
    public string Name { get; set; } = "";
    public object Tag { get; set; }
    public Guid CategoryGuid { get; set; }
    public string Description { get; set; } = "";
    public BarShortcut ItemShortcut { get; set; }
    public Image GlyphDisabled { get; set; }
    public Image LargeGlyphDisabled { get; set; }

    public string Caption { get => _caption; set { _caption = value ?? ""; UpdateViews(); } }
    public Image Glyph { get => _glyph; set { _glyph = value; UpdateViews(); } }
    public Image LargeGlyph { get => _largeGlyph; set { _largeGlyph = value; UpdateViews(); } }
    public bool Enabled { get => _enabled; set { _enabled = value; UpdateViews(); } }
    public BarItemVisibility Visibility { get => _visibility; set { _visibility = value; UpdateViews(); } }
    public SuperToolTip SuperTip { get => _superTip; set { _superTip = value; UpdateViews(); } }
    public string Hint { get => _hint; set { _hint = value ?? ""; UpdateViews(); } }

    internal virtual bool IsChecked => false;

    /// <summary>Raised by a click on any of the item's views: check items toggle first, then ItemClick runs.</summary>
    internal virtual void PerformClick(BarItemLink link)
    {
      if (!_enabled) return;
      ItemClick?.Invoke(this, new ItemClickEventArgs(this));
    }

    /// <summary>Makes a tool strip item for a link: a large button in a ribbon group, a menu item in menus.</summary>
    internal virtual ToolStripItem CreateView(BarItemLink link, bool inMenu)
    {
      ToolStripItem view;
      if (inMenu)
      {
        view = new ToolStripMenuItem();
      }
      else
      {
        view = new ToolStripButton { TextImageRelation = TextImageRelation.ImageAboveText, ImageScaling = ToolStripItemImageScaling.None };
      }
      view.Click += (s, e) => PerformClick(link);
      return Register(view, inMenu);
    }

    internal ToolStripItem Register(ToolStripItem view, bool inMenu)
    {
      view.Tag = inMenu;
      _views.Add(view);
      view.Disposed += (s, e) => _views.Remove(view);
      UpdateView(view);
      return view;
    }

    internal void UpdateViews()
    {
      foreach (var view in _views.ToArray()) UpdateView(view);
    }

    internal virtual void UpdateView(ToolStripItem view)
    {
      bool inMenu = view.Tag is bool b && b;
      view.Text = _caption;
      view.Image = inMenu ? (_glyph ?? _largeGlyph) : (_largeGlyph ?? _glyph);
      view.Enabled = _enabled;
      view.Available = _visibility != BarItemVisibility.Never;
      view.ToolTipText = _superTip != null ? _superTip.ToString() : _hint;
      if (!inMenu && view.TextImageRelation == TextImageRelation.ImageAboveText && view.Image != null)
      {
        // A large button: the image over the caption.
        var text = TextRenderer.MeasureText(_caption, view.Font);
        view.AutoSize = false;
        view.Size = new Size(Math.Max(text.Width, view.Image.Width) + 10, view.Image.Height + text.Height + 10);
      }
      if (view is ToolStripMenuItem menuItem) menuItem.Checked = IsChecked;
      if (view is ToolStripButton button) button.Checked = IsChecked;
    }
  }

  public class BarButtonItem : BarItem
  {
    bool _down;

    public BarButtonStyle ButtonStyle { get; set; }
    public bool AllowAllUp { get; set; }
    public SuperToolTip DropDownSuperTip { get; set; }

    public bool Down { get => _down; set { _down = value; UpdateViews(); } }

    internal override bool IsChecked => _down;

    internal override void PerformClick(BarItemLink link)
    {
      if (!Enabled) return;
      if (ButtonStyle == BarButtonStyle.Check) Down = !_down;
      base.PerformClick(link);
    }
  }

  public class BarCheckItem : BarItem
  {
    bool _down;

    public bool Down { get => _down; set { _down = value; UpdateViews(); } }
    public bool Checked { get => Down; set => Down = value; }

    internal override bool IsChecked => _down;

    internal override void PerformClick(BarItemLink link)
    {
      if (!Enabled) return;
      Down = !_down;
      base.PerformClick(link);
    }
  }

  public class BarStaticItem : BarItem
  {
    public StringAlignment TextAlignment { get; set; }

    internal override ToolStripItem CreateView(BarItemLink link, bool inMenu)
    {
      var view = new ToolStripStatusLabel { TextAlign = ContentAlignment.MiddleLeft };
      view.Click += (s, e) => PerformClick(link);
      return Register(view, true);
    }
  }

  /// <summary>A drop-down: its links are read (after GetItemData) each time it opens.</summary>
  public class BarSubItem : BarItem
  {
    public BarSubItem() { ItemLinks = new BarItemLinkCollection(null); }

    public event EventHandler GetItemData;

    public BarItemLinkCollection ItemLinks { get; }

    internal override ToolStripItem CreateView(BarItemLink link, bool inMenu)
    {
      ToolStripDropDownItem view = inMenu
        ? (ToolStripDropDownItem)new ToolStripMenuItem()
        : new ToolStripDropDownButton { TextImageRelation = TextImageRelation.ImageAboveText, ImageScaling = ToolStripItemImageScaling.None };
      // A placeholder child lets the drop-down open; the real entries are made on opening.
      view.DropDownItems.Add(new ToolStripMenuItem());
      view.DropDownOpening += (s, e) =>
      {
        GetItemData?.Invoke(this, EventArgs.Empty);
        ItemLinks.Fill(view.DropDownItems, true);
      };
      return Register(view, inMenu);
    }
  }

  /// <summary>One place where an item shows (ribbon group, menu, status bar, toolbar).</summary>
  public class BarItemLink
  {
    internal BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }

    public BarItem Item { get; }
    internal bool BeginGroup { get; }
    public string Caption => Item.Caption;

    /// <summary>The link's own super tip; links here carry none, the item's SuperTip applies.</summary>
    public SuperToolTip GetSuperTip() => null;
  }

  public class BarItemLinkCollection : IEnumerable<BarItemLink>
  {
    readonly List<BarItemLink> _links = new List<BarItemLink>();
    readonly Action _changed;

    internal BarItemLinkCollection(Action changed) { _changed = changed; }

    public int Count => _links.Count;

    public BarItemLink Add(BarItem item) => Add(item, false);

    public BarItemLink Add(BarItem item, bool beginGroup)
    {
      var link = new BarItemLink(item, beginGroup);
      _links.Add(link);
      _changed?.Invoke();
      return link;
    }

    public void Clear()
    {
      _links.Clear();
      _changed?.Invoke();
    }

    public IEnumerator<BarItemLink> GetEnumerator() => _links.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>Replaces the given tool strip items by views of the links, a separator before each group start.</summary>
    internal void Fill(ToolStripItemCollection items, bool inMenu)
    {
      var old = new List<ToolStripItem>();
      foreach (ToolStripItem item in items) old.Add(item);
      items.Clear();
      foreach (var item in old) item.Dispose();
      foreach (var link in _links)
      {
        if (link.BeginGroup && items.Count > 0) items.Add(new ToolStripSeparator());
        items.Add(link.Item.CreateView(link, inMenu));
      }
    }
  }

  /// <summary>A context menu made from item links.</summary>
  public class PopupMenuBase : Component, ISupportInitialize
  {
    readonly ContextMenuStrip _menu = new ContextMenuStrip();

    internal PopupMenuBase(IContainer container) { ItemLinks = new BarItemLinkCollection(null); container?.Add(this); }

    public BarItemLinkCollection ItemLinks { get; }
    public string Name { get; set; } = "";

    /// <summary>Raised before the menu opens; setting Cancel keeps it closed.</summary>
    public event CancelEventHandler BeforePopup;

    /// <summary>Opens the menu at a screen point.</summary>
    public void ShowPopup(Point point)
    {
      var e = new CancelEventArgs();
      BeforePopup?.Invoke(this, e);
      if (e.Cancel) return;
      ItemLinks.Fill(_menu.Items, true);
      if (_menu.Items.Count > 0) _menu.Show(point);
    }


    public void BeginInit() { }
    public void EndInit() { }

    protected override void Dispose(bool disposing)
    {
      if (disposing) _menu.Dispose();
      base.Dispose(disposing);
    }
  }

  public class PopupMenu : PopupMenuBase
  {
    public PopupMenu(IContainer container) : base(container) { }

    public RibbonControl Ribbon { get; set; }
  }

  /// <summary>Keeps the items of a form and opens popup menus on right clicks.</summary>
  public class BarManager : Component, ISupportInitialize
  {
    readonly Dictionary<Control, PopupMenuBase> _contextMenus = new Dictionary<Control, PopupMenuBase>();

    internal BarManager() { }
    public BarManager(IContainer container) { container?.Add(this); }

    public bool AllowCustomization { get; set; }
    public bool AllowQuickCustomization { get; set; }
    public bool AllowShowToolbarsPopup { get; set; }
    public bool AutoSaveInRegistry { get; set; }
    public bool DockingEnabled { get; set; }
    public Control Form { get; set; }
    public int MaxItemId { get; set; }

    /// <summary>Shows the popup menu when the control is right-clicked; null takes the menu away again.</summary>
    public void SetPopupContextMenu(Control control, PopupMenuBase popupMenu)
    {
      if (control == null) return;
      if (popupMenu == null)
      {
        _contextMenus.Remove(control);
        return;
      }
      if (!_contextMenus.ContainsKey(control))
      {
        control.MouseUp += ContextControl_MouseUp;
        control.Disposed += (s, e) => _contextMenus.Remove(control);
      }
      _contextMenus[control] = popupMenu;
    }

    void ContextControl_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right) return;
      if (_contextMenus.TryGetValue((Control)sender, out var popupMenu)) popupMenu.ShowPopup(Control.MousePosition);
    }

    public void BeginInit() { }
    public void EndInit() { }
  }

  /// <summary>Design-time helper of DevExpress forms; nothing to do at run time.</summary>
  public class FormAssistant : Component { }
}

namespace DevExpress.XtraBars.Helpers { public static class NamespaceMarker { } }
