/*
 * Turns a list of waypoints into a dense list of points along a smooth curve through them.
 * GetPathByPositions pads the waypoints with one extra control point at each end through
 * PathControlPointGenerator, then samples Interp at evenly spaced parameters from 0 to 1. Interp
 * evaluates the Catmull-Rom form over the four padded points around each sample, so the curve
 * passes through every waypoint. When the first and last waypoints coincide, the padding is taken
 * from across the seam so the closed path stays smooth there.
 */
using System;
using UnityEngine;

public class Bezier
{
    public static Vector3[] GetPathByPositions(Vector3[] path, int smooth = 20)
    {
        var path2 = path;

        int pointsLength = path.Length;

        int curvedLength = smooth * pointsLength;
        // Holds smooth * n + 1 samples; for 3 waypoints and smooth 20 that is 61 points at t = 0,
        // 1/60, ..., 1, so the first and last samples are the first and last waypoints.
        Vector3[] curvedPoints = new Vector3[curvedLength + 1];

        Vector3[] pathArray = PathControlPointGenerator(path2);
        Vector3 old = Interp(pathArray, 0);

        // Each pass stores the sample from the pass before; the sample computed on the final pass
        // lies past t = 1 and is never stored.
        for (int pointHasSmooth = path.Length * smooth, i = 1; i <= pointHasSmooth + 1; ++i)
        {
            float t = (float)i / pointHasSmooth;
            Vector3 next = Interp(pathArray, t);
            curvedPoints[i - 1] = old;
            old = next;
        }

        return curvedPoints;
    }

    /// <summary>
    /// generate control point
    /// </summary>
    /// <param name="path">path array</param>
    /// <returns>returns the target array, including control points, so target = path.length + 2 </returns>
    private static Vector3[] PathControlPointGenerator(Vector3[] path)
    {
        Vector3[] vector3s = path;
        Vector3[] tmpPathArray;

        int controlPointLength = 2;
        tmpPathArray = new Vector3[vector3s.Length + controlPointLength];

        Array.Copy(vector3s, 0, tmpPathArray, 1, vector3s.Length);

        // Mirrors the second point through the first (p0 + (p0 - p1)), and likewise at the end, so
        // each end segment has a neighbour to bend toward.
        tmpPathArray[0] = tmpPathArray[1] + (tmpPathArray[1] - tmpPathArray[2]);
        tmpPathArray[tmpPathArray.Length - 1] = tmpPathArray[tmpPathArray.Length - 2] + (tmpPathArray[tmpPathArray.Length - 2] - tmpPathArray[tmpPathArray.Length - 3]);

        // Unity's Vector3 == is approximate; for a closed path the padding becomes the
        // second-to-last and second real points.
        if (tmpPathArray[1] == tmpPathArray[tmpPathArray.Length - 2])
        {
            Vector3[] tmpLoopSpline = new Vector3[tmpPathArray.Length];
            Array.Copy(tmpPathArray, tmpLoopSpline, tmpPathArray.Length);
            tmpLoopSpline[0] = tmpLoopSpline[tmpLoopSpline.Length - 3];
            tmpLoopSpline[tmpLoopSpline.Length - 1] = tmpLoopSpline[2];
            tmpPathArray = new Vector3[tmpLoopSpline.Length];
            Array.Copy(tmpLoopSpline, tmpPathArray, tmpLoopSpline.Length);
        }

        return (tmpPathArray);
    }

    private static Vector3 Interp(Vector3[] pts, float t)
    {

        // With n waypoints the padded array has n + 2 entries and n - 1 segments, so at least two
        // waypoints are needed. For 4 waypoints, t = 0.5 gives 1.5, so segment 1 with u = 0.5; t =
        // 1 is clamped to segment 2 with u = 1, which lands on the last waypoint.
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        //交点所在节点位置，如果碰到最后的控制点，则跳出计算
        float u = t * numSections - currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
}
