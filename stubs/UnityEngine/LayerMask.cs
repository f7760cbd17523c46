// Stand-in for the Unity engine: the project's layers.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] layers = { "Default", "", "", "", "", "", "", "", "Player", "Enermy", "DummyLookAt", "IK", "Bullet" };

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(layers, layerName);
        }
    }
}
