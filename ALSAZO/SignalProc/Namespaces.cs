// Namespaces that callers import without using a type of them.
namespace ALSAZO.SignalProc.Base.Interfaces { internal static class NamespaceMarker { } }
namespace ALSAZO.SignalProc.Base.Processors { internal static class NamespaceMarker { } }
namespace ALSAZO.SignalProc.Processors { internal static class NamespaceMarker { } }
namespace ALSAZO.SignalProc.Data { internal static class NamespaceMarker { } }
