// Stand-in for the Unity engine API (Camera): plain C#, no renderer, physics or window system.
namespace UnityEngine
{
    /// <summary>A camera: projection settings and WorldToScreenPoint; Render draws nothing (B26, B28).</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public bool orthographic { get; set; }
        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }

        /// <summary>The first enabled camera of the active scene tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var g in EngineLoop.objects)
                    if (g.liveState && g.tag == "MainCamera")
                        foreach (var c in g.components)
                            if (c is Camera cam && cam.enabledField) return cam;
                return null;
            }
        }

        public void Render() { }

        /// <summary>Pixels with y up; z is the distance in front of the camera along its forward axis.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float w = Screen.width, h = Screen.height;
            float halfH = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * Mathf.PI / 360f);
            float halfW = halfH * w / h;
            return new Vector3((v.x / halfW + 1f) * 0.5f * w, (v.y / halfH + 1f) * 0.5f * h, v.z);
        }
    }
}
