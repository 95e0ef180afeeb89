// Stand-in for DevExpress WinForms (DevExpress.XtraBars.Docking and .Docking2010), which can't be had: dock panels are
// System.Windows.Forms panels docked on the manager's form or hosted in a small floating tool window, members the
// callers use only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010;
using Microsoft.Win32;

namespace DevExpress.XtraBars.Docking2010
{
  public enum ButtonStyle { PushButton, CheckButton }
  public enum HorizontalImageLocation { Default, BeforeText, AfterText }

  public interface IButtonProperties
  {
    string Caption { get; }
  }

  public interface IButton
  {
    IButtonProperties Properties { get; }
  }

  public class ButtonEventArgs : EventArgs
  {
    internal ButtonEventArgs(IButton button) { Button = button; }
    public IButton Button { get; }
  }

  public delegate void ButtonEventHandler(object sender, ButtonEventArgs e);
}

namespace DevExpress.XtraBars.Docking
{
  public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
  public enum DockVisibility { Visible, Hidden, AutoHide }

  public class DockPanelOptions
  {
    public bool AllowDockAsTabbedDocument { get; set; } = true;
    public bool AllowDockBottom { get; set; } = true;
    public bool AllowDockFill { get; set; } = true;
    public bool AllowDockLeft { get; set; } = true;
    public bool AllowDockRight { get; set; } = true;
    public bool AllowDockTop { get; set; } = true;
    public bool FloatOnDblClick { get; set; } = true;
    public bool ShowAutoHideButton { get; set; } = true;
    public bool ShowCloseButton { get; set; } = true;
    public bool ShowMaximizeButton { get; set; } = true;
  }

  public class DockingOptions
  {
    public bool ShowAutoHideButton { get; set; } = true;
    public bool ShowMaximizeButton { get; set; } = true;
  }

  /// <summary>A button in a dock panel's header; a click raises the panel's CustomButtonClick.</summary>
  public class CustomHeaderButton : IButton, IButtonProperties
  {
    /// <summary>
    /// Style is ignored here, and the longer constructor drops the image, image location, check
    /// state, tag and group arguments, which DevExpress shows in or applies to the header button.
    /// </summary>
    public CustomHeaderButton(string caption, ButtonStyle style) { Caption = caption; }

    public CustomHeaderButton(string caption, Image image, int imageIndex, HorizontalImageLocation imageLocation, ButtonStyle style,
      string toolTip, bool useCaption, int visibleIndex, bool enabled, object superTip, bool visible, bool @checked, bool useImage,
      SerializableAppearanceObject appearance, object tag, object groupTag, int groupIndex)
      : this(caption, style)
    {
      ToolTip = toolTip;
      Enabled = enabled;
      Visible = visible;
    }

    public string Caption { get; }
    internal string ToolTip { get; }
    internal bool Enabled { get; } = true;
    internal bool Visible { get; } = true;
    public IButtonProperties Properties => this;
  }

  public class CustomHeaderButtonCollection : IEnumerable<IButton>
  {
    readonly List<IButton> _buttons = new List<IButton>();
    readonly Action _changed;
    internal CustomHeaderButtonCollection(Action changed) { _changed = changed; }

    public void Add(IButton button)
    {
      _buttons.Add(button);
      _changed();
    }

    public void AddRange(IButton[] buttons)
    {
      _buttons.AddRange(buttons);
      _changed();
    }

    public IEnumerator<IButton> GetEnumerator() => _buttons.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>The client area of a dock panel, filling what the header leaves.</summary>
  public class ControlContainer : Panel { }

  public class DockPanelCancelEventArgs : CancelEventArgs { }

  public delegate void DockPanelCancelEventHandler(object sender, DockPanelCancelEventArgs e);

  /// <summary>
  /// A panel with a header (caption, custom buttons, close button) over its ControlContainer. Docked Left/Right/Top/
  /// Bottom/Fill it sits on the manager's form; Float puts it in an owned tool window at FloatLocation/FloatSize.
  /// </summary>
  public class DockPanel : Panel
  {
    readonly ToolStrip _header = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top, CanOverflow = false };
    ControlContainer _container;
    DockingStyle _dock = DockingStyle.Float;
    DockVisibility _visibility = DockVisibility.Visible;
    string _header_text;
    Form _floatForm;

    public DockPanel()
    {
      CustomHeaderButtons = new CustomHeaderButtonCollection(RebuildHeader);
      BorderStyle = BorderStyle.FixedSingle;
      Controls.Add(_header);
      RebuildHeader();
    }

    public event ButtonEventHandler CustomButtonClick;

    public DockPanelOptions Options { get; } = new DockPanelOptions();
    public CustomHeaderButtonCollection CustomHeaderButtons { get; }
    public DockManager DockManager { get; internal set; }
    public Guid ID { get; set; }
    public Point FloatLocation { get; set; }
    public Size FloatSize { get; set; } = new Size(200, 200);
    public Size OriginalSize { get; set; }
    public int SavedIndex { get; set; }

    public string Header { get => _header_text; set { _header_text = value; RebuildHeader(); } }

    public override string Text { get => base.Text; set { base.Text = value; RebuildHeader(); } }

    /// <summary>The panel's client area; made on first use when the designer added none.</summary>
    public ControlContainer ControlContainer
    {
      get
      {
        if (_container == null) Controls.Add(new ControlContainer());
        return _container;
      }
    }

    public new DockingStyle Dock { get => _dock; set { _dock = value; ApplyLayout(); } }

    public DockVisibility Visibility { get => _visibility; set { _visibility = value; ApplyLayout(); } }

    public new void Show() => Visibility = DockVisibility.Visible;
    public new void Hide() => Visibility = DockVisibility.Hidden;

    public void MakeFloat()
    {
      if (_floatForm == null && Parent != null && Width > 0 && Height > 0) FloatSize = Size;
      Dock = DockingStyle.Float;
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
      base.OnControlAdded(e);
      if (e.Control is ControlContainer container)
      {
        _container = container;
        container.Dock = DockStyle.Fill;
        // Fill docks after the header, so the header keeps its strip.
        container.BringToFront();
      }
    }

    void RebuildHeader()
    {
      if (CustomHeaderButtons == null) return;
      foreach (var old in _header.Items.Cast<ToolStripItem>().ToList()) old.Dispose();
      _header.Items.Clear();
      _header.Items.Add(new ToolStripLabel(string.IsNullOrEmpty(_header_text) ? Text : _header_text));
      if (Options.ShowCloseButton)
      {
        var close = new ToolStripButton("x") { Alignment = ToolStripItemAlignment.Right, ToolTipText = "Close" };
        close.Click += (s, e) => Close();
        _header.Items.Add(close);
      }
      foreach (var button in CustomHeaderButtons.Reverse())
      {
        var headerButton = button as CustomHeaderButton;
        if (headerButton != null && !headerButton.Visible) continue;
        var view = new ToolStripButton(button.Properties.Caption) { Alignment = ToolStripItemAlignment.Right };
        if (headerButton != null)
        {
          view.Enabled = headerButton.Enabled;
          view.ToolTipText = headerButton.ToolTip;
        }
        var clicked = button;
        view.Click += (s, e) => CustomButtonClick?.Invoke(this, new ButtonEventArgs(clicked));
        _header.Items.Add(view);
      }
    }

    /// <summary>Closing asks the manager's ClosingPanel handlers first; the panel is then hidden, not destroyed.</summary>
    internal void Close()
    {
      if (DockManager != null && !DockManager.RaiseClosingPanel(this)) return;
      // A closed panel stays in Panels and is never moved to HiddenPanels here, unlike DevExpress,
      // which lists closed panels in HiddenPanels.
      Visibility = DockVisibility.Hidden;
    }

    /// <summary>Puts the panel where Dock and Visibility say; waits while the manager is loading or updating.</summary>
    internal void ApplyLayout()
    {
      var form = DockManager?.Form;
      if (form == null || DockManager.IsUpdating || IsDisposed) return;
      RebuildHeader();
      if (_dock == DockingStyle.Float)
      {
        if (_floatForm == null || _floatForm.IsDisposed)
        {
          _floatForm = new Form
          {
            FormBorderStyle = FormBorderStyle.SizableToolWindow,
            ShowInTaskbar = false,
            StartPosition = FormStartPosition.Manual,
            ControlBox = Options.ShowCloseButton
          };
          _floatForm.FormClosing += (s, e) =>
          {
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            Close();
          };
          _floatForm.LocationChanged += (s, e) => { if (_floatForm.Visible) FloatLocation = _floatForm.Location; };
          _floatForm.SizeChanged += (s, e) => { if (_floatForm.Visible) FloatSize = _floatForm.Size; };
        }
        _floatForm.Text = string.IsNullOrEmpty(_header_text) ? Text : _header_text;
        if (Parent != _floatForm)
        {
          Parent?.Controls.Remove(this);
          base.Dock = DockStyle.Fill;
          _floatForm.Controls.Add(this);
        }
        _floatForm.Bounds = new Rectangle(FloatLocation, FloatSize);
        base.Visible = true;
        var owner = form.FindForm();
        if (_visibility == DockVisibility.Hidden)
        {
          _floatForm.Hide();
        }
        else if (!_floatForm.Visible)
        {
          if (owner != null && owner != _floatForm.Owner) _floatForm.Owner = owner;
          _floatForm.Show();
        }
        return;
      }

      if (_floatForm != null && Parent == _floatForm)
      {
        _floatForm.Controls.Remove(this);
        _floatForm.Hide();
      }
      switch (_dock)
      {
        case DockingStyle.Left: base.Dock = DockStyle.Left; break;
        case DockingStyle.Right: base.Dock = DockStyle.Right; break;
        case DockingStyle.Top: base.Dock = DockStyle.Top; break;
        case DockingStyle.Bottom: base.Dock = DockStyle.Bottom; break;
        default: base.Dock = DockStyle.Fill; break;
      }
      if (Parent != form)
      {
        form.Controls.Add(this);
        // Docks inside bars already on the form, but before the form's fill controls, which take what is left.
        form.Controls.SetChildIndex(this, 0);
        foreach (var fill in form.Controls.Cast<Control>().Where(c => c != this && c.Dock == DockStyle.Fill).ToList())
          form.Controls.SetChildIndex(fill, 0);
      }
      // AutoHide is shown as a plain docked panel here; DevExpress collapses such a panel to a tab
      // at the form's edge.
      base.Visible = _visibility != DockVisibility.Hidden;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && _floatForm != null && !_floatForm.IsDisposed)
      {
        if (Parent == _floatForm) _floatForm.Controls.Remove(this);
        _floatForm.Dispose();
      }
      base.Dispose(disposing);
    }
  }

  public class DockPanelCollection : IEnumerable<DockPanel>
  {
    readonly List<DockPanel> _panels = new List<DockPanel>();
    readonly DockManager _manager;
    internal DockPanelCollection(DockManager manager) { _manager = manager; }

    internal int Count => _panels.Count;
    public DockPanel this[int index] => _panels[index];

    /// <summary>The panel of that name, or null.</summary>
    public DockPanel this[string name] => _panels.FirstOrDefault(p => p.Name == name);

    internal void Add(DockPanel panel)
    {
      if (_panels.Contains(panel)) return;
      _panels.Add(panel);
      _manager?.Attach(panel);
    }

    public void AddRange(DockPanel[] panels)
    {
      foreach (var panel in panels) Add(panel);
    }

    public IEnumerator<DockPanel> GetEnumerator() => _panels.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>Owns the dock panels of a form, places them, and saves/restores their layout in the registry.</summary>
  public class DockManager : Component, ISupportInitialize
  {
    readonly HashSet<Control> _redrawOff = new HashSet<Control>();
    ContainerControl _form;
    bool _initializing;
    bool _initialized;
    int _updateCount;

    public DockManager()
    {
      Panels = new DockPanelCollection(this);
      HiddenPanels = new DockPanelCollection(this);
    }

    public DockManager(IContainer container) : this() { container?.Add(this); }

    public event DockPanelCancelEventHandler ClosingPanel;

    public DockPanelCollection Panels { get; }
    public DockPanelCollection HiddenPanels { get; }
    public DockingOptions DockingOptions { get; } = new DockingOptions();
    public StringCollection TopZIndexControls { get; } = new StringCollection();
    public int DockModeVS2005FadeSpeed { get; set; }
    public bool IsInitialized => _initialized;
    internal bool IsUpdating => _initializing || _updateCount > 0;

    public ContainerControl Form
    {
      get => _form;
      set
      {
        _form = value;
        if (!_initializing && _form != null) ForceInitialize();
      }
    }

    internal void Attach(DockPanel panel)
    {
      panel.DockManager = this;
      if (panel.Name.Length == 0) panel.Name = "dockPanel" + Panels.Count;
      if (!Panels.Contains(panel)) Panels.Add(panel);
      panel.ApplyLayout();
    }

    /// <summary>Makes a new floating panel at a screen point.</summary>
    public DockPanel AddPanel(Point floatLocation)
    {
      var panel = new DockPanel { FloatLocation = floatLocation, FloatSize = new Size(250, 300), Dock = DockingStyle.Float };
      Panels.Add(panel);
      return panel;
    }

    public void BeginInit() { _initializing = true; }

    public void EndInit()
    {
      _initializing = false;
      if (_form != null) ForceInitialize();
    }

    /// <summary>Finishes loading: every panel is put in place.</summary>
    public void ForceInitialize()
    {
      _initialized = true;
      LayoutPanels();
    }

    public void BeginUpdate()
    {
      if (_updateCount++ == 0 && _form != null) SuspendRedraw(_form);
    }

    public void EndUpdate()
    {
      if (_updateCount == 0 || --_updateCount > 0) return;
      LayoutPanels();
      if (_form != null) ResumeRedraw(_form);
    }

    void LayoutPanels()
    {
      foreach (var panel in Panels.ToList()) panel.ApplyLayout();
    }

    internal bool RaiseClosingPanel(DockPanel panel)
    {
      // The event args carry no panel here, so ClosingPanel handlers cannot tell which panel is
      // closing, unlike DevExpress, whose DockPanelCancelEventArgs names it.
      var e = new DockPanelCancelEventArgs();
      ClosingPanel?.Invoke(this, e);
      return !e.Cancel;
    }

    protected virtual void SuspendRedraw(Control control) { SetRedraw(control, false); }

    protected virtual void ResumeRedraw(Control control) { SetRedraw(control, true); }

    /// <summary>Stops (false) or restarts (true) layout and drawing of a control; calls pair up per control.</summary>
    void SetRedraw(Control control, bool redraw)
    {
      if (control == null) return;
      if (!redraw)
      {
        if (_redrawOff.Add(control)) control.SuspendLayout();
      }
      else if (_redrawOff.Remove(control))
      {
        control.ResumeLayout(true);
        control.Invalidate(true);
      }
    }

    static RegistryKey OpenKey(string path, bool write)
    {
      var parts = path.Split(new[] { '\\' }, 2);
      RegistryKey hive;
      switch (parts[0].ToUpperInvariant())
      {
        case "HKEY_LOCAL_MACHINE": hive = Registry.LocalMachine; break;
        case "HKEY_CLASSES_ROOT": hive = Registry.ClassesRoot; break;
        case "HKEY_USERS": hive = Registry.Users; break;
        default: hive = Registry.CurrentUser; break;
      }
      var sub = (parts.Length > 1 ? parts[1] + "\\" : "") + "DockLayout";
      return write ? hive.CreateSubKey(sub) : hive.OpenSubKey(sub);
    }

    /// <summary>Writes each named panel's dock style, visibility, float bounds and size under path\DockLayout.</summary>
    public void SaveLayoutToRegistry(string path)
    {
      using (var key = OpenKey(path, true))
      {
        foreach (var panel in Panels.Where(p => p.Name.Length > 0))
        {
          key.SetValue(panel.Name, string.Join(";", (int)panel.Dock, (int)panel.Visibility, panel.FloatLocation.X, panel.FloatLocation.Y,
            panel.FloatSize.Width, panel.FloatSize.Height, panel.Width, panel.Height, panel.Text));
        }
      }
    }

    /// <summary>Puts the panels back as saved; panels saved under a name the manager lacks are made anew.</summary>
    public void RestoreLayoutFromRegistry(string path)
    {
      using (var key = OpenKey(path, false))
      {
        if (key == null) return;
        BeginUpdate();
        foreach (var name in key.GetValueNames())
        {
          var values = (key.GetValue(name) as string ?? "").Split(new[] { ';' }, 9);
          if (values.Length < 9) continue;
          var n = values.Take(8).Select(v => int.TryParse(v, out var i) ? i : 0).ToArray();
          var panel = Panels[name];
          if (panel == null)
          {
            panel = new DockPanel { Name = name, Text = values[8] };
            Panels.Add(panel);
          }
          panel.FloatLocation = new Point(n[2], n[3]);
          panel.FloatSize = new Size(n[4], n[5]);
          panel.Size = new Size(n[6], n[7]);
          panel.Visibility = (DockVisibility)n[1];
          panel.Dock = (DockingStyle)n[0];
        }
        EndUpdate();
      }
    }
  }
}
