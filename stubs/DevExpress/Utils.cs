// Stand-in for DevExpress WinForms (DevExpress.Utils), which can't be had: built on System.Windows.Forms, members the callers use only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
  public enum DefaultBoolean { True, False, Default }
  public enum HorzAlignment { Default, Near, Center, Far }
  public enum Locations { Default, Left, Top, Right, Bottom }
  public enum FormatType { None, Numeric, DateTime, Custom }

  public interface IAutoHeightControl { }

  public class FormatInfo
  {
    public string FormatString { get; set; } = "";
    public FormatType FormatType { get; set; }
  }

  public class TextOptions
  {
    public HorzAlignment HAlignment { get; set; }
  }

  public class AppearanceOptions
  {
    public bool UseFont { get; set; }
    public bool UseBackColor { get; set; }
    public bool UseImage { get; set; }
    public bool UseTextOptions { get; set; }
  }

  /// <summary>Font/colour bag that a control copies onto itself when it is set.</summary>
  public class AppearanceObject
  {
    Font _font;
    Color _backColor;
    internal event EventHandler Changed;
    public AppearanceOptions Options { get; } = new AppearanceOptions();
    public TextOptions TextOptions { get; } = new TextOptions();
    public Image Image { get; set; }
    public Font Font { get => _font ?? Control.DefaultFont; set { _font = value; Options.UseFont = true; Changed?.Invoke(this, EventArgs.Empty); } }
    public Color BackColor { get => _backColor; set { _backColor = value; Options.UseBackColor = true; Changed?.Invoke(this, EventArgs.Empty); } }

    internal void ApplyTo(Control control)
    {
      if (_font != null) control.Font = _font;
      if (Options.UseBackColor && !_backColor.IsEmpty) control.BackColor = _backColor;
    }
  }

  public class SerializableAppearanceObject : AppearanceObject { }

  public class KeyShortcut
  {
    /// <summary>
    /// The key is ignored in this stub; the DevExpress KeyShortcut keeps it in its Key property.
    /// </summary>
    public KeyShortcut(Keys key) { }
  }

  public class BaseToolTipItem
  {
    public virtual string Text { get; set; } = "";
    public int LeftIndent { get; set; }
    public Image Image { get; set; }
    public AppearanceObject Appearance { get; } = new AppearanceObject();
  }

  public class ToolTipItem : BaseToolTipItem { }
  public class ToolTipTitleItem : BaseToolTipItem { }
  public class ToolTipSeparatorItem : BaseToolTipItem { }

  public class ToolTipItemCollection : Collection<BaseToolTipItem>
  {
    public ToolTipItem Add(string text)
    {
      var item = new ToolTipItem { Text = text ?? "" };
      Add(item);
      return item;
    }

    public ToolTipTitleItem AddTitle(string text)
    {
      var item = new ToolTipTitleItem { Text = text ?? "" };
      Add(item);
      return item;
    }

    public ToolTipSeparatorItem AddSeparator()
    {
      var item = new ToolTipSeparatorItem();
      Add(item);
      return item;
    }
  }

  /// <summary>A tooltip made of title, text and separator items; shown as plain text lines.</summary>
  public class SuperToolTip
  {
    public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
    public AppearanceObject Appearance { get; } = new AppearanceObject();
    public int MaxWidth { get; set; }

    public override string ToString()
    {
      return string.Join(Environment.NewLine, Items.Select(i => i is ToolTipSeparatorItem ? "" : i.Text));
    }
  }

  public class ToolTipControlInfo
  {
    public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
    internal object Object { get; }
    internal string Text { get; }
    public SuperToolTip SuperTip { get; set; }
  }

  public class ToolTipControllerShowEventArgs : EventArgs
  {
    internal ToolTipControllerShowEventArgs(object selectedObject, SuperToolTip superTip) { SelectedObject = selectedObject; SuperTip = superTip; }
    public object SelectedObject { get; }
    public SuperToolTip SuperTip { get; }
  }

  /// <summary>Shows SuperToolTips through a WinForms ToolTip.</summary>
  public class ToolTipController : Component
  {
    internal static readonly ToolTipController DefaultController = new ToolTipController();
    readonly ToolTip _toolTip = new ToolTip();
    Form _hintOwner;

    internal ToolTipController() { }
    public ToolTipController(IContainer container) { container?.Add(this); }

    public int AutoPopDelay { get => _toolTip.AutoPopDelay; set => _toolTip.AutoPopDelay = value; }

    public event EventHandler<ToolTipControllerShowEventArgs> BeforeShow;

    internal void SetToolTip(Control control, SuperToolTip superTip)
    {
      _toolTip.SetToolTip(control, superTip?.ToString());
    }

    internal void RaiseBeforeShow(object selectedObject, SuperToolTip superTip)
    {
      BeforeShow?.Invoke(this, new ToolTipControllerShowEventArgs(selectedObject, superTip));
    }

    /// <summary>Shows the hint at the mouse position (or at the point given as the info's object).</summary>
    public void ShowHint(ToolTipControlInfo info)
    {
      HideHint();
      var text = info.SuperTip != null ? info.SuperTip.ToString() : info.Text;
      _hintOwner = Form.ActiveForm;
      if (_hintOwner == null || string.IsNullOrEmpty(text)) return;
      var screen = info.Object is Point p ? p : Control.MousePosition;
      var client = _hintOwner.PointToClient(screen);
      _toolTip.Show(text, _hintOwner, client.X + 12, client.Y + 12, AutoPopDelay);
    }

    public void HideHint()
    {
      if (_hintOwner != null && !_hintOwner.IsDisposed) _toolTip.Hide(_hintOwner);
      _hintOwner = null;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing) _toolTip.Dispose();
      base.Dispose(disposing);
    }
  }

  public class ImageCollectionStreamer { }

  /// <summary>The images of an ImageCollection, reachable by index or by key.</summary>
  public class ImageCollectionImages : IEnumerable<Image>
  {
    readonly List<Image> _images = new List<Image>();
    readonly List<string> _keys = new List<string>();

    internal int Count => _images.Count;
    public List<string> Keys => _keys;
    public Image this[int index] => index >= 0 && index < _images.Count ? _images[index] : null;
    public Image this[string key] => this[_keys.IndexOf(key)];

    internal void Insert(int index, Image image, string key)
    {
      index = Math.Max(0, Math.Min(index, _images.Count));
      _images.Insert(index, image);
      _keys.Insert(index, key ?? "");
    }

    public void SetKeyName(int index, string key)
    {
      while (_keys.Count <= index) Insert(_keys.Count, null, "");
      _keys[index] = key;
    }

    public IEnumerator<Image> GetEnumerator() => _images.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public class ImageCollection : Component, ISupportInitialize
  {
    public ImageCollection(IContainer container) { container?.Add(this); }

    public ImageCollectionImages Images { get; } = new ImageCollectionImages();
    public Size ImageSize { get; set; } = new Size(16, 16);
    public ImageCollectionStreamer ImageStream { get; set; }

    public void InsertGalleryImage(string imageName, string galleryName, Image image, int index)
    {
      Images.Insert(index, image, imageName);
    }

    public void InsertImage(Image image, string name, Type resourceType, int index, string key)
    {
      Images.Insert(index, image, key ?? name);
    }

    public void BeginInit() { }
    public void EndInit() { }
  }
}
