// Stand-in for the Unity engine: the screen of a 960x640 phone held sideways.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
        public static float dpi { get { return 0f; } }
    }
}
