// Stand-in for DevExpress WinForms (DevExpress.Utils.Menu), which can't be had: 008_UI imports the namespace but takes
// nothing from it, so it holds one empty marker type for the using directive to resolve.
namespace DevExpress.Utils.Menu { public static class NamespaceMarker { } }
