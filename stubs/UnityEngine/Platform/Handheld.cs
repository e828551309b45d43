// Stand-in for Unity's Handheld and AndroidActivityIndicatorStyle (own code, not the engine's): no
// device, so the activity indicator calls do nothing.
namespace UnityEngine
{
    public enum AndroidActivityIndicatorStyle
    {
        Large,
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}
