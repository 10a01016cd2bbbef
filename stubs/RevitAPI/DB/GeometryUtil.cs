// Stand-in for Autodesk Revit's API: the stand-in's own geometry arithmetic (not part of Revit's API).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Tolerances, loops, polygons in a plane, rotations and boxes.
    /// </summary>
    internal static class GeometryUtil
    {
        /// <summary>
        /// Distance under which two points are one (feet).
        /// </summary>
        internal const double Tolerance = 1e-6;

        /// <summary>
        /// Revit's shortest allowed curve (feet).
        /// </summary>
        internal const double ShortCurveTolerance = 0.00256;

        /// <summary>
        /// Tolerance for joining the ends of a loop's curves.
        /// </summary>
        internal const double LoopTolerance = 1e-5;

        /// <summary>
        /// Chains the curves of a closed loop (in any order and direction) and returns its
        /// vertices, arcs tessellated, without repeating the first vertex.
        /// </summary>
        internal static List<XYZ> LoopToPolygon(IEnumerable<Curve> curves)
        {
            if (curves == null)
                throw new ArgumentNullException(nameof(curves));
            var remaining = curves.ToList();
            if (remaining.Count == 0 || remaining.Any(x => x == null))
                throw new ArgumentException("A loop needs curves.");
            var first = remaining[0];
            remaining.RemoveAt(0);
            var points = first.Tessellate().ToList();
            while (remaining.Count > 0)
            {
                var current = points[points.Count - 1];
                var index = remaining.FindIndex(x => x.GetEndPoint(0).DistanceTo(current) < LoopTolerance
                    || x.GetEndPoint(1).DistanceTo(current) < LoopTolerance);
                if (index < 0)
                    throw new ArgumentException("The curves do not form a closed loop.");
                var next = remaining[index].Tessellate().ToList();
                remaining.RemoveAt(index);
                if (next[0].DistanceTo(current) >= LoopTolerance)
                    next.Reverse();
                points.AddRange(next.Skip(1));
            }
            if (points.Count < 4 || points[0].DistanceTo(points[points.Count - 1]) >= LoopTolerance)
                throw new ArgumentException("The curves do not form a closed loop.");
            points.RemoveAt(points.Count - 1);
            return points;
        }

        internal static List<(double X, double Y)> ToPlan(IEnumerable<XYZ> points)
        {
            return points.Select(p => (p.X, p.Y)).ToList();
        }

        /// <summary>
        /// Area of a polygon, positive when its vertices run counter-clockwise.
        /// </summary>
        internal static double SignedArea(IList<(double X, double Y)> polygon)
        {
            var sum = 0.0;
            for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
                sum += polygon[j].X * polygon[i].Y - polygon[i].X * polygon[j].Y;
            return sum / 2;
        }

        /// <summary>
        /// 1 inside, 0 on the boundary (within the tolerance), -1 outside.
        /// </summary>
        internal static int Classify(IList<(double X, double Y)> polygon, double x, double y, double tolerance)
        {
            for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
            {
                if (DistanceToSegment(polygon[j], polygon[i], x, y) <= tolerance)
                    return 0;
            }
            var inside = false;
            for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
            {
                var (xi, yi) = polygon[i];
                var (xj, yj) = polygon[j];
                if ((yi > y) != (yj > y) && x < (xj - xi) * (y - yi) / (yj - yi) + xi)
                    inside = !inside;
            }
            return inside ? 1 : -1;
        }

        /// <summary>
        /// Area of the part of the polygon inside the rectangle.
        /// </summary>
        internal static double ClippedArea(IList<(double X, double Y)> polygon, double minX, double minY, double maxX, double maxY)
        {
            var clipped = polygon.ToList();
            clipped = Clip(clipped, p => p.X >= minX, (a, b) => AtX(a, b, minX));
            clipped = Clip(clipped, p => p.X <= maxX, (a, b) => AtX(a, b, maxX));
            clipped = Clip(clipped, p => p.Y >= minY, (a, b) => AtY(a, b, minY));
            clipped = Clip(clipped, p => p.Y <= maxY, (a, b) => AtY(a, b, maxY));
            return clipped.Count < 3 ? 0 : Math.Abs(SignedArea(clipped));
        }

        /// <summary>
        /// Turns a point about an axis through the origin point (right-hand rule).
        /// </summary>
        internal static XYZ Rotate(XYZ point, XYZ axisOrigin, XYZ axisDirection, double angle)
        {
            return axisOrigin + RotateVector(point - axisOrigin, axisDirection, angle);
        }

        internal static XYZ RotateVector(XYZ vector, XYZ axisDirection, double angle)
        {
            var k = axisDirection.Normalize();
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);
            return vector * cos + k.CrossProduct(vector) * sin + k * (k.DotProduct(vector) * (1 - cos));
        }

        /// <summary>
        /// The box of the points, or null for none.
        /// </summary>
        internal static BoundingBoxXYZ BoxOf(IEnumerable<XYZ> points)
        {
            var list = points.ToList();
            if (list.Count == 0)
                return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(list.Min(p => p.X), list.Min(p => p.Y), list.Min(p => p.Z)),
                Max = new XYZ(list.Max(p => p.X), list.Max(p => p.Y), list.Max(p => p.Z)),
            };
        }

        /// <summary>
        /// A point on both planes, on the line where they meet; null for parallel planes.
        /// </summary>
        internal static (XYZ Point, XYZ Direction)? PlanesLine(XYZ origin1, XYZ normal1, XYZ origin2, XYZ normal2)
        {
            var n1 = normal1.Normalize();
            var n2 = normal2.Normalize();
            var direction = n1.CrossProduct(n2);
            var squared = direction.DotProduct(direction);
            if (squared < 1e-18)
                return null;
            var h1 = n1.DotProduct(origin1);
            var h2 = n2.DotProduct(origin2);
            var dot = n1.DotProduct(n2);
            var point = (n1 * (h1 - h2 * dot) + n2 * (h2 - h1 * dot)) / squared;
            return (point, direction.Normalize());
        }

        private static double DistanceToSegment((double X, double Y) a, (double X, double Y) b, double x, double y)
        {
            var dx = b.X - a.X;
            var dy = b.Y - a.Y;
            var lengthSquared = dx * dx + dy * dy;
            var t = lengthSquared == 0 ? 0 : Math.Clamp(((x - a.X) * dx + (y - a.Y) * dy) / lengthSquared, 0, 1);
            var px = a.X + t * dx - x;
            var py = a.Y + t * dy - y;
            return Math.Sqrt(px * px + py * py);
        }

        private static List<(double X, double Y)> Clip(List<(double X, double Y)> input,
            Func<(double X, double Y), bool> inside, Func<(double X, double Y), (double X, double Y), (double X, double Y)> cross)
        {
            var result = new List<(double X, double Y)>();
            if (input.Count == 0)
                return result;
            var previous = input[input.Count - 1];
            foreach (var current in input)
            {
                if (inside(current))
                {
                    if (!inside(previous))
                        result.Add(cross(previous, current));
                    result.Add(current);
                }
                else if (inside(previous))
                {
                    result.Add(cross(previous, current));
                }
                previous = current;
            }
            return result;
        }

        private static (double X, double Y) AtX((double X, double Y) a, (double X, double Y) b, double x)
        {
            var t = (x - a.X) / (b.X - a.X);
            return (x, a.Y + t * (b.Y - a.Y));
        }

        private static (double X, double Y) AtY((double X, double Y) a, (double X, double Y) b, double y)
        {
            var t = (y - a.Y) / (b.Y - a.Y);
            return (a.X + t * (b.X - a.X), y);
        }
    }
}
