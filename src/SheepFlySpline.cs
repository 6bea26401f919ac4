/*
 * A uniform cubic B-spline through a list of control points. The constructor pads the list with
 * one mirrored point at each end and builds one cubic segment for each run of four consecutive
 * points. GetPoint spreads t from 0 to 1 evenly over the segments, so each segment covers an equal
 * share of t. At least two positions are needed.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class SheepFlySpline
{
    private class SplineSegment
    {
        private static float div6 = 1f/6f;

        private Vector4 a;
        private Vector4 b;
        private Vector4 c;

        public SplineSegment(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
        {
            // Uniform cubic B-spline basis coefficients per axis, from the cubic term down to the
            // constant, evaluated with Horner's rule in GetPoint. At t=0 the point is (p1 + 4p2 +
            // p3)/6, so the curve passes near the control points rather than through them.
            a.x = (-p1.x + 3 * p2.x - 3 * p3.x + p4.x) * div6;
            a.y = (3 * p1.x - 6 * p2.x + 3 * p3.x) * div6;
            a.z = (-3 * p1.x + 3 * p3.x) * div6;
            a.w = (p1.x + 4 * p2.x + p3.x) * div6;

            b.x = (-p1.y + 3 * p2.y - 3 * p3.y + p4.y) * div6;
            b.y = (3 * p1.y - 6 * p2.y + 3 * p3.y) * div6;
            b.z = (-3 * p1.y + 3 * p3.y) * div6;
            b.w = (p1.y + 4 * p2.y + p3.y) * div6;

            c.x = (-p1.z + 3 * p2.z - 3 * p3.z + p4.z) * div6;
            c.y = (3 * p1.z - 6 * p2.z + 3 * p3.z) * div6;
            c.z = (-3 * p1.z + 3 * p3.z) * div6;
            c.w = (p1.z + 4 * p2.z + p3.z) * div6;
        }

        public Vector3 GetPoint(float t)
        {
            float px = a.w + t * (a.z + t * (a.y + t * a.x));
            float py = b.w + t * (b.z + t * (b.y + t * b.x));
            float pz = c.w + t * (c.z + t * (c.y + t * c.x));
            return new Vector3(px, py, pz);
        }
    }
    
    private List<SplineSegment> segments;

    private int length;
    private int last;

    public SheepFlySpline(UnityEngine.Vector3[] positions)
    {
        int lengthSplinePos = positions.Length;
        int lengthSpline = lengthSplinePos + 2;
        Vector3[] pos = new Vector3[lengthSpline];
        for (int i = 0; i < lengthSplinePos; ++i)
        {
            pos[i+1] = positions[i];
        }
        
        lengthSplinePos--;
        // Mirrors the second point through the first, so positions (0,0) and (1,0) give a phantom
        // point at (-1,0); the end is padded the same way.
        pos[0] = positions[0] - (positions[1] - positions[0]);
        pos[lengthSpline - 1] = positions[lengthSplinePos] + (positions[lengthSplinePos] - positions[lengthSplinePos - 1]);

        // n positions become n+2 padded points and n-1 segments; for example, 5 positions give 4
        // segments.
        length = lengthSpline - 3;
        last = length - 1;
        segments = new List<SplineSegment>(length);
        for (int i = 0; i < length; ++i)
        {
            segments.Add(new SplineSegment(pos[i], pos[i+1], pos[i+2],pos[i+3]));
        }
    }

    public Vector3 GetPoint(float t)
    {
        // Clamps to the end of the last segment, because t=1 would otherwise index one segment
        // past the end.
        if(t >= 1f)
            return segments[last].GetPoint(1f);

        if (t <= 0)
            t = 0;
            
        // With 4 segments, t=0.6 becomes 2.4, which selects segment 2 at local t 0.4.
        t *= length;
        int segIndex = (int)Mathf.Floor(t);
        t -= segIndex;
        return segments[segIndex].GetPoint(t);
    }
}
