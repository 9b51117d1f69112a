using UnityEngine;

namespace SplineHelperFunctions
{
    // A Catmull-Rom curve through a path. The control points are the path padded with one point at
    // each end; callers pass the padded array to Interp, GetPathLength and GetRotationAtPoint.
    public static class SplineHelper
    {
        const int SamplesPerSection = 20;

        // The control points of the curve through the group's children, in order.
        public static Vector3[] GetSplinePoints(Transform group)
        {
            Vector3[] path = new Vector3[group.childCount];
            for (int i = 0; i < path.Length; i++)
                path[i] = group.GetChild(i).position;
            return PathControlPointGenerator(path);
        }

        // Pads both ends: a closed path (last point = first) with the points across the join, an open
        // one with each end point mirrored over its neighbour.
        public static Vector3[] PathControlPointGenerator(Vector3[] path)
        {
            int n = path.Length;
            Vector3[] points = new Vector3[n + 2];
            System.Array.Copy(path, 0, points, 1, n);
            if (n > 2 && path[0] == path[n - 1])
            {
                points[0] = path[n - 2];
                points[n + 1] = path[1];
            }
            else
            {
                points[0] = path[0] + (path[0] - path[1]);
                points[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);
            }
            return points;
        }

        // The padded points of the same path the other way round.
        public static Vector3[] ReverseSplinePoints(Vector3[] points)
        {
            Vector3[] reversed = (Vector3[])points.Clone();
            System.Array.Reverse(reversed);
            return reversed;
        }

        // t = 0 at the first path point, 1 at the last; outside 0..1 the end sections go on.
        public static Vector3 Interp(Vector3[] points, float t)
        {
            int sections = points.Length - 3;
            int current = Mathf.Clamp(Mathf.FloorToInt(t * sections), 0, sections - 1);
            float u = t * sections - current;
            Vector3 a = points[current];
            Vector3 b = points[current + 1];
            Vector3 c = points[current + 2];
            Vector3 d = points[current + 3];
            return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
                + (2f * a - 5f * b + 4f * c - d) * (u * u)
                + (-a + c) * u
                + 2f * b);
        }

        public static float GetPathLength(Vector3[] points)
        {
            int samples = (points.Length - 3) * SamplesPerSection;
            float length = 0f;
            Vector3 previous = Interp(points, 0f);
            for (int i = 1; i <= samples; i++)
            {
                Vector3 next = Interp(points, (float)i / samples);
                length += Vector3.Distance(previous, next);
                previous = next;
            }
            return length;
        }

        // Looking along the curve at t.
        public static Quaternion GetRotationAtPoint(Vector3[] points, float t)
        {
            return Quaternion.LookRotation(Interp(points, t + 0.001f) - Interp(points, t));
        }
    }
}
