// Stand-in for DevExpress WinForms (DevExpress.LookAndFeel, DevExpress.Skins, DevExpress.UserSkins), which can't be had: skins aren't drawn, the chosen name is only kept.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
  public class UserLookAndFeel
  {
    public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
    public string SkinName { get; set; } = "";
  }

  public class DefaultLookAndFeel : Component
  {
    public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
    public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
  }
}

namespace DevExpress.Skins
{
  public static class SkinManager { }
}

namespace DevExpress.UserSkins
{
  public static class BonusSkins
  {
    public static void Register() { }
  }
}
