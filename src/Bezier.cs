using System;
using UnityEngine;

public static class Bezier
{
    /// <summary>
    /// Returns each input point followed by resolution curve points, then the last input:
    /// (n-1)*resolution+n entries, so 4 points at resolution 3 give 13. Each point's _forward sets
    /// its handle's length and direction.
    /// </summary>
    public static BezierPoint[] DrawCubiqueCurve(BezierPoint[] points, int resolution)
    {
        //no point or no draw resolution, return the points as they are
        if (points.Length <= 1 || resolution <= 0)
            return points;

        //actual list of points that I draw ( it contains the curvy ones + command points )
        BezierPoint[] curvedPoints = new BezierPoint[(points.Length - 1) * resolution + points.Length];

        BezierPoint p0, p3;
        Vector3 p1, p2, p01, p12, p23, p012, p123;
        for (int i = 0; i < points.Length - 1; i++)
        {
            //point on the track
            p0 = points[i];
            p3 = points[(i + 1) % points.Length];
            curvedPoints[i * (resolution + 1)] = p0;

            //points that I use to create the Bezier curve
            p1 = p0._position + p0._forward;
            p2 = p3._position - p3._forward;

            for (int j = 1; j < resolution + 1; j++)
            {
                // t skips 0 and 1 because the ends are the input points themselves; resolution 3
                // gives 0.25, 0.5, 0.75.
                float t = j / (resolution + 1f);
                //points between commandPoints I need to create a single curve
                p01 = Vector3.Lerp(p0._position, p1, t);
                p12 = Vector3.Lerp(p1, p2, t);
                p23 = Vector3.Lerp(p2, p3._position, t);

                //on the second curve, interpolate linearly between the points on the three main curves
                p012 = Vector3.Lerp(p01, p12, t);
                p123 = Vector3.Lerp(p12, p23, t);

                //on the third curve, interpolate linearly between these two previous points
                Vector3 position = Vector3.Lerp(p012, p123, t);
                Vector3 forward = p123 - p012;
                Vector3 normal = Vector3.Lerp(p0._up, p3._up, t);

                // Rebuilds right and up square to the curve direction, with right scaled to the
                // interpolated right length. If the direction is zero or parallel to up, the frame
                // collapses to zero.
                Vector3 tangeant = Vector3.Cross(normal.normalized, forward.normalized);
                normal = Vector3.Cross(forward.normalized, tangeant) * normal.magnitude;
                tangeant = Vector3.Cross(normal.normalized, forward.normalized) * Mathf.Lerp(p0._right.magnitude, p3._right.magnitude, t);
                curvedPoints[i * (resolution + 1) + j] = new BezierPoint(position, tangeant, normal, forward);
            }
        }


        curvedPoints[curvedPoints.Length - 1] = points[points.Length - 1];

        return curvedPoints;
    }
}

[Serializable]
public struct BezierPoint
{
    public Vector3 _position, _right, _up, _forward;

    public BezierPoint(Vector3 position, Vector3 right, Vector3 up, Vector3 forward)
    {
        _position = position; _right = right; _up = up; _forward = forward;
    }

    public BezierPoint(Vector3 position)
    {
        _position = position; _right = Vector3.right; _up = Vector3.up; _forward = Vector3.forward;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        // An object of another type throws InvalidCastException here.
        BezierPoint p = (BezierPoint)obj;
        if ((object)p == null)
            return false;

        return Equals(p);
    }
    public bool Equals(BezierPoint p)
    {
        if ((object)p == null)
            return false;

        // Vector3.Equals is exact, unlike Vector3 == which allows a small tolerance.
        if (!_position.Equals(p._position))
            return false;
        if (!_right.Equals(p._right))
            return false;
        if (!_up.Equals(p._up))
            return false;
        if (!_forward.Equals(p._forward))
            return false;

        return true;
    }

    public override int GetHashCode()
    {
        // Equal points hash equally; distinct points with the same vector sum collide.
        return (_position + _right + _up + _forward).GetHashCode();
    }

    //Operator Overloads
    public static bool operator ==(BezierPoint c1, BezierPoint c2)
    { return c1.Equals(c2); }
    public static bool operator !=(BezierPoint c1, BezierPoint c2)
    { return !c1.Equals(c2); }
}
