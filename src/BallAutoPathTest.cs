/*
 * Draws a curve in the Scene view through the world positions of this object's children. It passes
 * them to Bezier.GetPathByPositions with 20 and joins the returned points with line segments. It
 * only draws when there are at least two children.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BallAutoPathTest : MonoBehaviour
{


    private void OnDrawGizmos()
    {
        List<Transform> childs = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            childs.Add(transform.GetChild(i));
        }

        if (childs != null && childs.Count > 1)
        {
            var roots = childs.Where(c => c != null).ToArray();
            var positions = roots.Select(c => c.transform.position).ToArray();

            var points = Bezier.GetPathByPositions(positions, 20);

            for (int i = 0; i < points.Length - 1; i++)
            {
                Gizmos.DrawLine(points[i], points[i + 1]);
            }
        }
    }
}
