// Stand-in for the Unity engine: baked lightmaps (none here).
namespace UnityEngine
{
    public class LightmapData
    {
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }
}
