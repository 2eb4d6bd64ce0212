// Stand-in for the ootii BezierSpline: control points in the object's local space (from the
// ControlPoints list, or else the children's local positions); 3n+1 points chain cubic segments,
// any other count is one Bezier curve through de Casteljau.
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Geometry
{
    public class BezierSpline : MonoBehaviour
    {
        public List<Vector3> ControlPoints = new List<Vector3>();

        private List<Vector3> Points
        {
            get
            {
                if (ControlPoints.Count == 0)
                {
                    for (int i = 0; i < transform.childCount; i++) ControlPoints.Add(transform.GetChild(i).localPosition);
                }
                return ControlPoints;
            }
        }

        public void SetControlPoint(int index, Vector3 point)
        {
            List<Vector3> points = Points;
            while (points.Count <= index) points.Add(point);
            points[index] = point;
        }

        // World position at t in 0..1.
        public Vector3 GetPoint(float t)
        {
            List<Vector3> p = Points;
            if (p.Count == 0) return transform.position;
            t = Mathf.Clamp01(t);
            Vector3 local;
            int segments = (p.Count - 1) / 3;
            if (segments > 0 && p.Count == segments * 3 + 1)
            {
                float s = t * segments;
                int i = Mathf.Min((int)s, segments - 1);
                local = Cubic(p[i * 3], p[i * 3 + 1], p[i * 3 + 2], p[i * 3 + 3], s - i);
            }
            else
            {
                Vector3[] q = p.ToArray();
                for (int n = q.Length - 1; n > 0; n--)
                {
                    for (int i = 0; i < n; i++) q[i] = q[i] + (q[i + 1] - q[i]) * t;
                }
                local = q[0];
            }
            return transform.TransformPoint(local);
        }

        // World length, summed over 20 steps per segment.
        public float Length
        {
            get
            {
                int steps = 20 * Mathf.Max(1, (Points.Count - 1) / 3);
                float length = 0f;
                Vector3 last = GetPoint(0f);
                for (int i = 1; i <= steps; i++)
                {
                    Vector3 next = GetPoint((float)i / steps);
                    length += Vector3.Distance(last, next);
                    last = next;
                }
                return length;
            }
        }

        private static Vector3 Cubic(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float u = 1f - t;
            return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
        }
    }
}
