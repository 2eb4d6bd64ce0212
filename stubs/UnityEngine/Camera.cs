// Stand-in for the engine's Camera and Screen: no rendering, but a perspective (or orthographic) projection
// between the world and a fixed portrait screen of Screen.width x Screen.height pixels.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> s_all = new List<Camera>();

        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        public DepthTextureMode depthTextureMode;

        internal override void OnAttached() { s_all.Add(this); }

        // The first enabled camera tagged "MainCamera" (or, failing that, named "Main Camera").
        public static Camera main
        {
            get
            {
                Camera named = null;
                foreach (Camera c in s_all)
                {
                    if (c.m_destroyed || !c.isActiveAndEnabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (named == null && c.name == "Main Camera") named = c;
                }
                return named;
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float aspect => pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f;

        // Half the view's height at distance z in front of the camera.
        private float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);

        // Screen pixels (x, y) and distance in front of the camera (z).
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
            float h = HalfHeight(v.z);
            if (Math.Abs(h) < 1e-6f) h = 1e-6f;
            Rect pr = pixelRect;
            return new Vector3(pr.x + (v.x / (h * aspect) + 1f) * 0.5f * pr.width, pr.y + (v.y / h + 1f) * 0.5f * pr.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            float nx = (position.x - pr.x) / pr.width * 2f - 1f, ny = (position.y - pr.y) / pr.height * 2f - 1f;
            float h = HalfHeight(position.z);
            Transform t = transform;
            return t.position + t.rotation * new Vector3(nx * h * aspect, ny * h, position.z);
        }
    }
}
