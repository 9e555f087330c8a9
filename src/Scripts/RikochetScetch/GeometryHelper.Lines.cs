/*
 * Finds where two segments cross: each becomes a line a·x + b·y = c, Cramer's rule solves the
 * pair, and IsOnSegment keeps the point only inside both segments' x and y ranges.
 */
using UnityEngine;

public partial class GeometryHelper
{
    // Where the segment l1p1-l1p2 crosses the segment l2p1-l2p2; false when they don't meet or are parallel.
    public bool GetIntersectionPoint(Vector2 l1p1, Vector2 l1p2, Vector2 l2p1, Vector2 l2p2, out Vector2 intersection)
    {
        intersection = Vector2.zero;

        double a1 = l1p2.y - l1p1.y;
        double b1 = l1p1.x - l1p2.x;
        double c1 = a1 * l1p1.x + b1 * l1p1.y;

        double a2 = l2p2.y - l2p1.y;
        double b2 = l2p1.x - l2p2.x;
        double c2 = a2 * l2p1.x + b2 * l2p1.y;

        double det = a1 * b2 - a2 * b1;
        if (IsEqual(det, 0d))
        {
            return false;
        }

        // Example: (0,0)-(2,2) and (0,2)-(2,0) give a1=2, b1=-2, c1=0, a2=-2, b2=-2, c2=-4 and
        // det=-8, so x=-8/-8=1 and y=-8/-8=1; collinear overlapping segments also have det 0 and
        // return false.
        double x = (b2 * c1 - b1 * c2) / det;
        double y = (a1 * c2 - a2 * c1) / det;

        if (!IsOnSegment(x, y, l1p1, l1p2) || !IsOnSegment(x, y, l2p1, l2p2))
        {
            return false;
        }

        intersection = new Vector2((float)x, (float)y);
        return true;
    }

    private static bool IsOnSegment(double x, double y, Vector2 p1, Vector2 p2)
    {
        return (System.Math.Min(p1.x, p2.x) <= x || IsEqual(System.Math.Min(p1.x, p2.x), x))
            && (System.Math.Max(p1.x, p2.x) >= x || IsEqual(System.Math.Max(p1.x, p2.x), x))
            && (System.Math.Min(p1.y, p2.y) <= y || IsEqual(System.Math.Min(p1.y, p2.y), y))
            && (System.Math.Max(p1.y, p2.y) >= y || IsEqual(System.Math.Max(p1.y, p2.y), y));
    }
}
