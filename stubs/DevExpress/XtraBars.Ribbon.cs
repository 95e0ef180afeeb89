// Stand-in for DevExpress WinForms (DevExpress.XtraBars.Ribbon), which can't be had: the ribbon is mapped onto
// System.Windows.Forms tool strips (a strip of page tabs, then one tool strip per group of the chosen page with the
// group's caption under it), members the callers use only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
  public enum RibbonControlStyle { Default, Office2010 }

  public class RibbonForm : XtraForm
  {
    public RibbonControl Ribbon { get; set; }
    public RibbonStatusBar StatusBar { get; set; }
    /// <summary>
    /// AllowFormGlass is only stored and nothing reads it, so no glass frame is drawn; in
    /// DevExpress this property turns the form's glass effect on or off.
    /// </summary>
    public DefaultBoolean AllowFormGlass { get; set; }
  }

  public class RibbonBarManager : BarManager
  {
    internal RibbonBarManager() { }
  }

  public class ApplicationMenu : PopupMenu
  {
    public ApplicationMenu(IContainer container) : base(container) { }
    /// <summary>
    /// ShowRightPane is only stored, so the menu never gets a right pane; the DevExpress
    /// application menu shows an extra pane on its right side when this is set.
    /// </summary>
    public bool ShowRightPane { get; set; }
  }

  public class RibbonQuickAccessToolbar
  {
    internal RibbonQuickAccessToolbar(Action changed) { ItemLinks = new BarItemLinkCollection(changed); }
    public BarItemLinkCollection ItemLinks { get; }
  }

  public class RibbonBarItems : List<BarItem> { }
  public class RibbonRepositoryItems : List<RepositoryItem> { }

  public class RibbonPageGroup : Component
  {
    public RibbonPageGroup() { ItemLinks = new BarItemLinkCollection(() => Page?.Ribbon?.Rebuild()); }

    public BarItemLinkCollection ItemLinks { get; }
    public string Name { get; set; } = "";
    public string Text { get; set; } = "";
    /// <summary>
    /// ShowCaptionButton is only stored, and CreateGroupView draws a plain caption label with no
    /// button; in DevExpress a true value shows a caption button in the group's caption area.
    /// </summary>
    public bool ShowCaptionButton { get; set; } = true;
    public bool AllowTextClipping { get; set; } = true;
    internal RibbonPage Page { get; set; }
  }

  public class RibbonPageGroupCollection : List<RibbonPageGroup>
  {
    readonly RibbonPage _page;
    internal RibbonPageGroupCollection(RibbonPage page) { _page = page; }

    public new void AddRange(IEnumerable<RibbonPageGroup> groups)
    {
      foreach (var group in groups)
      {
        group.Page = _page;
        Add(group);
      }
      _page.Ribbon?.Rebuild();
    }
  }

  public class RibbonPage : Component
  {
    bool _visible = true;
    string _text = "";

    public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }

    public RibbonPageGroupCollection Groups { get; }
    public string Name { get; set; } = "";
    public string Text { get => _text; set { _text = value ?? ""; Ribbon?.Rebuild(); } }
    public bool Visible { get => _visible; set { _visible = value; Ribbon?.Rebuild(); } }

    internal RibbonControl OwnRibbon { get; set; }
    internal RibbonPageCategory Category { get; set; }
    internal RibbonControl Ribbon => OwnRibbon ?? Category?.Ribbon;
  }

  public class RibbonPageCollection : List<RibbonPage>
  {
    readonly RibbonControl _ribbon;
    readonly RibbonPageCategory _category;
    internal RibbonPageCollection(RibbonControl ribbon, RibbonPageCategory category) { _ribbon = ribbon; _category = category; }

    public new void AddRange(IEnumerable<RibbonPage> pages)
    {
      foreach (var page in pages)
      {
        page.OwnRibbon = _ribbon;
        page.Category = _category;
        Add(page);
      }
      (_ribbon ?? _category?.Ribbon)?.Rebuild();
    }
  }

  /// <summary>A set of pages shown only while the category is visible.</summary>
  public class RibbonPageCategory : Component
  {
    bool _visible = true;

    public RibbonPageCategory() { Pages = new RibbonPageCollection(null, this); }

    public RibbonPageCollection Pages { get; }
    public string Name { get; set; } = "";
    public string Text { get; set; } = "";
    public Color Color { get; set; }
    public bool Visible { get => _visible; set { _visible = value; Ribbon?.Rebuild(); } }
    internal RibbonControl Ribbon { get; set; }
  }

  public class RibbonPageCategoryCollection : List<RibbonPageCategory>
  {
    readonly RibbonControl _ribbon;
    internal RibbonPageCategoryCollection(RibbonControl ribbon) { _ribbon = ribbon; }

    public new void AddRange(IEnumerable<RibbonPageCategory> categories)
    {
      foreach (var category in categories)
      {
        category.Ribbon = _ribbon;
        Add(category);
      }
      _ribbon.Rebuild();
    }
  }

  /// <summary>
  /// The ribbon, docked at the top of its form: a header strip (application button, quick access items, one tab per
  /// visible page, page header items) above the groups of the selected page. Each group is a tool strip of large
  /// buttons with the group's caption below it.
  /// </summary>
  public class RibbonControl : Control, ISupportInitialize
  {
    readonly ToolStrip _header = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top, AutoSize = false };
    readonly FlowLayoutPanel _body = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
    int _initCount;
    bool _collapsed;
    RibbonPage _selectedPage;

    public RibbonControl()
    {
      Manager = new RibbonBarManager();
      Pages = new RibbonPageCollection(this, null);
      PageCategories = new RibbonPageCategoryCollection(this);
      PageHeaderItemLinks = new BarItemLinkCollection(Rebuild);
      Toolbar = new RibbonQuickAccessToolbar(Rebuild);
      ExpandCollapseItem = new BarButtonItem { Caption = "^" };
      ExpandCollapseItem.ItemClick += (s, e) =>
      {
        _collapsed = !_collapsed;
        _body.Visible = !_collapsed;
        Height = PreferredRibbonHeight;
      };
      Dock = DockStyle.Top;
      Controls.Add(_body);
      Controls.Add(_header);
      Height = PreferredRibbonHeight;
    }

    public RibbonBarManager Manager { get; }
    public RibbonBarItems Items { get; } = new RibbonBarItems();
    public RibbonRepositoryItems RepositoryItems { get; } = new RibbonRepositoryItems();
    public RibbonPageCollection Pages { get; }
    public RibbonPageCategoryCollection PageCategories { get; }
    public BarItemLinkCollection PageHeaderItemLinks { get; }
    public RibbonQuickAccessToolbar Toolbar { get; }
    public BarButtonItem ExpandCollapseItem { get; }
    public PopupMenuBase ApplicationButtonDropDownControl { get; set; }
    public string ApplicationButtonText { get; set; }
    public DefaultBoolean ShowApplicationButton { get; set; }
    /// <summary>
    /// Here ShowCategoryInCaption only puts the category text in front of the page's tab text (see
    /// Rebuild); DevExpress uses it to show category captions in the form's title bar.
    /// </summary>
    public bool ShowCategoryInCaption { get; set; } = true;
    /// <summary>
    /// RibbonStyle is only stored, so the ribbon is laid out the same for every value; in
    /// DevExpress this property selects the ribbon's visual style.
    /// </summary>
    public RibbonControlStyle RibbonStyle { get; set; }
    public RibbonStatusBar StatusBar { get; set; }
    public int MaxItemId { get; set; }

    /// <summary>The page whose groups show; the first visible page unless a tab was chosen.</summary>
    internal RibbonPage SelectedPage
    {
      get => _selectedPage;
      set { _selectedPage = value; Rebuild(); }
    }

    int PreferredRibbonHeight => _header.Height + (_collapsed ? 0 : 92);

    /// <summary>The visible pages in tab order: the ribbon's own pages, then those of visible categories.</summary>
    internal IEnumerable<RibbonPage> VisiblePages =>
      Pages.Where(p => p.Visible).Concat(PageCategories.Where(c => c.Visible).SelectMany(c => c.Pages.Where(p => p.Visible)));

    public void BeginInit() { _initCount++; }

    public void EndInit()
    {
      if (_initCount > 0) _initCount--;
      Rebuild();
    }

    /// <summary>Remakes header and groups from pages, groups and links; deferred while initializing.</summary>
    internal void Rebuild()
    {
      if (_initCount > 0 || IsDisposed) return;
      SuspendLayout();
      var pages = VisiblePages.ToList();
      if (_selectedPage == null || !pages.Contains(_selectedPage)) _selectedPage = pages.FirstOrDefault();

      foreach (var old in _header.Items.Cast<ToolStripItem>().ToList()) old.Dispose();
      _header.Items.Clear();
      if (ShowApplicationButton != DefaultBoolean.False && ApplicationButtonDropDownControl != null)
      {
        var appButton = new ToolStripButton(string.IsNullOrEmpty(ApplicationButtonText) ? "File" : ApplicationButtonText);
        appButton.Click += (s, e) => ApplicationButtonDropDownControl.ShowPopup(_header.PointToScreen(new Point(appButton.Bounds.Left, appButton.Bounds.Bottom)));
        _header.Items.Add(appButton);
      }
      foreach (var link in Toolbar.ItemLinks) _header.Items.Add(SmallView(link));
      if (_header.Items.Count > 0) _header.Items.Add(new ToolStripSeparator());
      foreach (var page in pages)
      {
        var tab = new ToolStripButton(page.Text) { Checked = page == _selectedPage };
        if (page.Category != null)
        {
          if (ShowCategoryInCaption) tab.Text = page.Category.Text + ": " + page.Text;
          if (!page.Category.Color.IsEmpty) tab.BackColor = page.Category.Color;
        }
        var selected = page;
        tab.Click += (s, e) => SelectedPage = selected;
        _header.Items.Add(tab);
      }
      foreach (var link in PageHeaderItemLinks.Reverse())
      {
        var view = SmallView(link);
        view.Alignment = ToolStripItemAlignment.Right;
        _header.Items.Add(view);
      }

      foreach (var old in _body.Controls.Cast<Control>().ToList()) old.Dispose();
      _body.Controls.Clear();
      if (_selectedPage != null)
      {
        foreach (var group in _selectedPage.Groups) _body.Controls.Add(CreateGroupView(group));
      }
      // Sized from its items: Mono's auto size of a strip filled before it is shown keeps the empty strip's height.
      _header.Height = _header.Items.Cast<ToolStripItem>().Select(i => i.GetPreferredSize(Size.Empty).Height + i.Margin.Vertical).DefaultIfEmpty(20).Max() + _header.Padding.Vertical + 2;
      ResumeLayout(true);
      Height = PreferredRibbonHeight;
    }

    ToolStripItem SmallView(BarItemLink link)
    {
      var view = link.Item.CreateView(link, false);
      view.TextImageRelation = TextImageRelation.ImageBeforeText;
      view.AutoSize = true;
      view.DisplayStyle = link.Item.Glyph != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
      return view;
    }

    static Control CreateGroupView(RibbonPageGroup group)
    {
      var panel = new Panel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Margin = new Padding(2, 2, 6, 0) };
      var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None, AutoSize = true, Location = new Point(0, 0), ImageScalingSize = new Size(32, 32) };
      group.ItemLinks.Fill(strip.Items, false);
      strip.AutoSize = false;
      var caption = new Label { Text = group.Text, AutoSize = false, TextAlign = ContentAlignment.MiddleCenter, Height = 16 };
      EventHandler place = (s, e) =>
      {
        // Tall enough for large buttons: the strip's own auto size keeps one small-button row.
        int height = strip.Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => (i.AutoSize ? i.GetPreferredSize(Size.Empty).Height : i.Height) + i.Margin.Vertical).DefaultIfEmpty(0).Max() + 4;
        var size = new Size(strip.GetPreferredSize(Size.Empty).Width, Math.Max(height, 25));
        if (strip.Size != size) strip.Size = size;
        caption.Width = Math.Max(strip.Width, TextRenderer.MeasureText(group.Text, caption.Font).Width + 8);
        caption.Location = new Point(0, Math.Max(strip.Height, 70));
      };
      strip.LayoutCompleted += place;
      panel.Paint += (s, e) => e.Graphics.DrawLine(SystemPens.ControlDark, panel.Width - 1, 2, panel.Width - 1, panel.Height - 2);
      panel.Controls.Add(strip);
      panel.Controls.Add(caption);
      place(null, EventArgs.Empty);
      return panel;
    }
  }

  /// <summary>The status bar under the form: a status strip showing its item links.</summary>
  public class RibbonStatusBar : StatusStrip
  {
    public RibbonStatusBar()
    {
      ItemLinks = new BarItemLinkCollection(() => ItemLinks.Fill(Items, true));
      Dock = DockStyle.Bottom;
    }

    public BarItemLinkCollection ItemLinks { get; }
    public RibbonControl Ribbon { get; set; }
  }
}
