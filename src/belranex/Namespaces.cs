// The game's own namespaces that files only import (no type of them is used): each needs only to exist.
namespace belranex.Story { internal static class NamespaceMarker { } }
namespace belranex.PlayerModule { internal static class NamespaceMarker { } }
namespace belranex.System { internal static class NamespaceMarker { } }
