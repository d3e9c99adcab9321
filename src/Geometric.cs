/*
 * Static vector helpers: one finds the point on a segment closest to a given point, the other
 * finds where an infinite line meets a plane.
 */
using UnityEngine;

public static class Geometric
{
    public static Vector3 ClosestPointOnLineSegment(Vector3 segmentStart, Vector3 segmentEnd, Vector3 point)
    {
        Vector3 point_Vec = point - segmentStart;
        Vector3 segment_Vec = segmentEnd - segmentStart;

        // m is the point's projection onto the segment as a fraction of its length, clamped to
        // 0..1 so the result stays between the ends. For example, segment (0,0,0)-(10,0,0) and
        // point (4,3,0) give m = 0.4 and (4,0,0), while (15,0,0) clamps to the end.
        float m = Vector3.Dot(point_Vec, segment_Vec) / segment_Vec.sqrMagnitude;
        m = Mathf.Clamp01(m);

        return segmentStart + m * segment_Vec;
    }

    public static bool LinePlaneIntersection(out Vector3 intersection, Vector3 linePoint, Vector3 lineVec, Vector3 planeNormal, Vector3 planePoint)
    {
        intersection = Vector3.zero;
        float distance;
        Vector3 fromPointToPlaneVec = planePoint - linePoint;
        float dotPlaneWithFromPointToPlaneVec = Vector3.Dot(fromPointToPlaneVec, planeNormal);
        float dotLineVecWithPlaneNormal = Vector3.Dot(lineVec, planeNormal);
        // A zero dot product means the line is parallel to the plane; false is then returned and
        // intersection stays at zero. Distance may be negative, so hits behind linePoint count
        // too.
        if(dotLineVecWithPlaneNormal != 0)
        {
            distance = dotPlaneWithFromPointToPlaneVec / dotLineVecWithPlaneNormal;
            intersection = linePoint + lineVec * distance;
            return true;
        }
        return false;
    }
}
