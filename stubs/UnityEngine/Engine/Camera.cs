// Stand-in for Unity's Camera (own code, not the engine's): a full-screen camera looking down its
// transform's forward axis, with a plain perspective (or orthographic) projection onto Screen.width x
// Screen.height pixels. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;

        // Enabled cameras on active objects, in creation order.
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.isActiveAndEnabled) list.Add(c);
                return list.ToArray();
            }
        }

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                foreach (Camera c in all) if (c.CompareTag("MainCamera")) return c;
                return all.Length > 0 ? all[0] : null;
            }
        }

        public int pixelWidth { get { return Mathf.Max(1, Screen.width); } }
        public int pixelHeight { get { return Mathf.Max(1, Screen.height); } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        // Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
        float HalfH { get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = HalfH, hw = hh * aspect;
            float k = orthographic ? 1f : (Mathf.Abs(v.z) < 1e-6f ? 1e-6f : v.z);
            return new Vector3(0.5f + 0.5f * v.x / (k * hw), 0.5f + 0.5f * v.y / (k * hh), v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }
}
