// Stand-in for Unity's UnityEngine.SceneManagement namespace (own code): src only imports it;
// scenes load through Application.LoadLevel* (Engine.cs).
namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker { }
}
