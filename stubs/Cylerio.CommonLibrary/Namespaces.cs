// Stand-in for Cylerio.CommonLibrary: namespaces that the suite imports but from which it uses nothing.
namespace Cylerio.CommonLibrary.Generic { internal static class Marker { } }
namespace Cylerio.CommonLibrary.Helpers { internal static class Marker { } }
namespace Cylerio.CommonLibrary.DataBaseSupport { internal static class Marker { } }
namespace Cylerio.CommonLibrary.DataBaseSupportCBECompatible { internal static class Marker { } }
namespace Cylerio.LogWriter { internal static class Marker { } }
