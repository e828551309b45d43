// Stand-in for namespaces that src only imports (with no type used from them): I2 Localization, KB, Mabinogi,
// the Facebook SDK, IxvoNix.Bullet, SimpleJSON and .NET Framework remoting. Each needs only to exist.
namespace I2.Loc { internal static class NamespaceMarker { } }
namespace KB { internal static class NamespaceMarker { } }
namespace Mabinogi.Common { internal static class NamespaceMarker { } }
namespace Facebook.Unity { internal static class NamespaceMarker { } }
namespace IxvoNix.Bullet { internal static class NamespaceMarker { } }
namespace SimpleJSON { internal static class NamespaceMarker { } }
namespace System.Runtime.Remoting.Messaging { internal static class NamespaceMarker { } }
