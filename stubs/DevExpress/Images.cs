// Stand-in for DevExpress WinForms (DevExpress.Images), which can't be had: the built-in art isn't here, so every image is a blank placeholder.
using System.Drawing;
using System.Text.RegularExpressions;

namespace DevExpress.Images
{
  public class ImageResourceCache
  {
    public static ImageResourceCache Default { get; } = new ImageResourceCache();

    /// <summary>Returns a blank (transparent) bitmap sized after the "_WxH" part of the name, 16x16 otherwise.</summary>
    public Image GetImage(string name)
    {
      var m = Regex.Match(name ?? "", @"_(\d+)x(\d+)\.");
      return m.Success ? new Bitmap(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)) : new Bitmap(16, 16);
    }
  }
}
