// Stand-in for DevExpress WinForms, which can't be had: namespaces that 008_UI imports but takes (almost) nothing from.
// Each holds one empty marker type so that the using directives resolve.

namespace DevExpress.XtraGrid
{
  public enum ColumnSortMode { Default }
}

namespace DevExpress.Utils.Menu { public static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.DXErrorProvider { public static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.ButtonPanel { public static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.ViewInfo { public static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Popup { public static class NamespaceMarker { } }
namespace DevExpress.Data { public static class NamespaceMarker { } }
namespace DevExpress.Data.Filtering { public static class NamespaceMarker { } }
namespace DevExpress.XtraSplashScreen { public static class NamespaceMarker { } }
namespace DevExpress.XtraPrinting { public static class NamespaceMarker { } }
