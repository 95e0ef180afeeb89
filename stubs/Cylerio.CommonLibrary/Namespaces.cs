// Stand-in for Cylerio.CommonLibrary: namespaces that the suite imports but from which it uses nothing.
namespace Cylerio.CommonLibrary.Generic { internal static class Marker { } }
