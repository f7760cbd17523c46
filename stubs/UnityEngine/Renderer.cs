// Stand-in for the Unity engine: renderers only keep whether they are shown.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }
}
