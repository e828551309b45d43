// Stand-in for Unity's Screen, Resolution, QualitySettings and SystemInfo (own code, not the
// engine's): a 1280x720 display, six quality levels starting at 3, and a fixed device id.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public override string ToString() { return width + " x " + height; }
    }

    public static class Screen
    {
        static Resolution _display = new Resolution { width = 1280, height = 720 };

        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        // The display's own size; SetResolution changes width and height, not this.
        public static Resolution currentResolution { get { return _display; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class QualitySettings
    {
        const int LevelCount = 6;
        static int _level = 3;

        public static int GetQualityLevel() { return _level; }

        // A level outside 0..5 is clamped to the nearest one.
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = Mathf.Clamp(index, 0, LevelCount - 1);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "5f3c1e0a9b7d4c2e8a6f1b3d5c7e9a0b2d4f6a8c"; } }
    }
}
