/*
 * Computes the overlap of two convex polygons given in world space. ConvexPolygon2D stores corner
 * points and measures area. GetIntersectionOfPolygons gathers each polygon's corners that lie
 * inside the other, plus every crossing of poly1's edges with poly2's edges. It then merges
 * near-equal points and sorts the result by angle around its centroid, so it forms a valid outline
 * for PolygonArea.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ConvexPolygon2D
{
    private Vector2[] _corners;

    public ConvexPolygon2D(Vector2[] corners, Transform transform)
    {
        _corners = new Vector2[corners.Length];
        for (int i = 0; i < corners.Length; i++)
        {
            // Converts collider-local points into world space so colliders on different transforms
            // can be compared.
            _corners[i] = transform.TransformPoint(corners[i]);
        }
    }

    public ConvexPolygon2D(Vector2[] corners)
    {
        _corners = new Vector2[corners.Length];
        for (int i = 0; i < corners.Length; i++)
        {
            _corners[i] = new Vector2(corners[i].x, corners[i].y);
        }
    }

    public Vector2[] Corners
    {
        get { return _corners; }
    }

    public float PolygonArea()
    {
        if (_corners == null || _corners.Length == 0)
            return 0f;

        int n = _corners.Length;
        // Appends the first corner so the last edge closes the loop.
        Vector2[] pts = new Vector2[n + 1];
        _corners.CopyTo(pts, 0);
        pts[n] = _corners[0];

        float area = 0;
        // This is the trapezoid form of the shoelace formula; the unit square
        // (0,0),(1,0),(1,1),(0,1) sums to -1, and Abs gives 1 for either winding.
        for (int ctr = 0; ctr < n; ctr++)
            area += (pts[ctr + 1].x - pts[ctr].x) * (pts[ctr + 1].y + pts[ctr].y) / 2;

        return Mathf.Abs(area);
    }
}

public partial class GeometryHelper
{
    /// <summary>
    /// Points within this distance on both axes count as the same point.
    /// </summary>
    private const double EqualityTolerance = 0.000000001;

    private static bool IsEqual(double d1, double d2)
    {
        return Math.Abs(d1 - d2) <= EqualityTolerance;
    }

    public bool IsPointInsidePoly(Vector2 test, Vector2[] poly)
    {
        int i, j;
        bool c = false;
        i = 0;
        j = poly.Length - 1;
        while (i < poly.Length)
        {
            // Ray casting: c toggles for each edge that straddles test.y and crosses to the right
            // of the point, so an odd count means inside.
            if ( (((poly[i].y > test.y) != (poly[j].y > test.y)) &&
             (test.x < (poly[j].x - poly[i].x) *
                (test.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x))
                )
                        c = !c;
            
            j = i++;
        }
        return c;
    }

    public virtual Vector2[] GetIntersectionPoints(Vector2 l1p1, Vector2 l1p2, ConvexPolygon2D poly)
    {
        List<Vector2> collisions = new List<Vector2>();
        for (int i = 0; i < poly.Corners.Length; i++)
        {
            // Wrapping to corner 0 includes the edge from the last corner back to the first.
            int next = i + 1 == poly.Corners.Length ? 0 : i + 1; //index of next coordinate
            Vector2 intersPoint;
            if (GetIntersectionPoint(l1p1, l1p2, poly.Corners[i], poly.Corners[next], out intersPoint))
                collisions.Add(intersPoint);
        }
        return collisions.ToArray();
    }

    private void AddPoints(ref List<Vector2> pool, Vector2[] newpoints)
    {
        foreach (var p in newpoints)
        {
            bool exists = false;
            foreach (var ep in pool)
            {
                // Keeps a point only if no pool point matches it within EqualityTolerance.
                if (IsEqual(ep.x, p.x) && IsEqual(ep.y, p.y))
                {
                    exists = true;
                    break;
                }
            }
            if (!exists)
            {
                pool.Add(p);
            }
        }
    }

    public Vector2[] OrderClockwise(Vector2[] points)
    {
        double mX = 0d;
        double my = 0d;

        foreach (var p in points)
        {
            mX += p.x;
            my += p.y;
        }
        mX /= points.Length;
        my /= points.Length;

        // Sorts by ascending Atan2 angle around the points' centroid, which gives a proper outline
        // for a convex point set such as this intersection.
        return points
            .OrderBy(v => Math.Atan2(v.y - my, v.x - mX))
            .ToArray();
    }

    public ConvexPolygon2D GetIntersectionOfPolygons(ConvexPolygon2D poly1, ConvexPolygon2D poly2)
    {
        List<Vector2> intersectionPoints = new List<Vector2>();

        if (poly1 != null)
        {
            // Corners of poly1 lying inside poly2 belong to the overlap.
            for (int i = 0; i < poly1.Corners.Length; i++)
                if (IsPointInsidePoly(poly1.Corners[i], poly2.Corners))
                    AddPoints(ref intersectionPoints, new[] { poly1.Corners[i] });
        }

        if (poly1 != null && poly2 != null)
        {
            for (int i = 0; i < poly2.Corners.Length; i++)
                if (IsPointInsidePoly(poly2.Corners[i], poly1.Corners))
                    AddPoints(ref intersectionPoints, new[] { poly2.Corners[i] });
        }

        if (poly1 != null)
        {
            int i = 0;
            int next = 1;
            while (i < poly1.Corners.Length)
            {
                AddPoints(ref intersectionPoints, GetIntersectionPoints(poly1.Corners[i], poly1.Corners[next], poly2));
                i++;
                // next wraps to 0 on the last corner so the closing edge is tested.
                next = i + 1 == poly1.Corners.Length ? 0 : i + 1;
            }
        }

        return new ConvexPolygon2D(OrderClockwise(intersectionPoints.ToArray()));
    }
}
