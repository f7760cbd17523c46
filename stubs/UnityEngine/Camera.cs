// Stand-in for the Unity engine: a camera (nothing is rendered here); it maps between the world
// and a 960x640 screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.active && c.gameObject.tag == "MainCamera")
                        return c;
                }
                return null;
            }
        }

        public static Camera mainCamera
        {
            get { return main; }
        }

        float Focal()
        {
            return Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Math.Max(local.z, 0.001f);
            return new Vector3(Screen.width / 2f + local.x / z * Focal(), Screen.height / 2f + local.y / z * Focal(), local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, Focal());
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
