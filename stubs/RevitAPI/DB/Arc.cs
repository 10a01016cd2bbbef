// Stand-in for Autodesk Revit's API: a bounded circular arc.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An arc running counter-clockwise about its normal (xAxis × yAxis) from the start angle to
    /// the end angle.
    /// </summary>
    public class Arc : Curve
    {
        private const double AngleTolerance = 1e-9;
        private readonly XYZ _xAxis;
        private readonly XYZ _yAxis;
        private readonly double _startAngle;
        private readonly double _endAngle;

        private Arc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            Center = center;
            Radius = radius;
            _startAngle = startAngle;
            _endAngle = endAngle;
            _xAxis = xAxis;
            _yAxis = yAxis;
        }

        /// <summary>
        /// The arc from end0 to end1 through pointOnArc.
        /// </summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            if (end0 == null || end1 == null || pointOnArc == null)
                throw new ArgumentNullException(end0 == null ? nameof(end0) : end1 == null ? nameof(end1) : nameof(pointOnArc));
            var ab = end1 - end0;
            var ac = pointOnArc - end0;
            var normal = ab.CrossProduct(ac);
            var squared = normal.DotProduct(normal);
            if (squared < 1e-18 || end0.DistanceTo(end1) < GeometryUtil.ShortCurveTolerance)
                throw new ArgumentException("The points do not define an arc.");
            var center = end0 + (normal.CrossProduct(ab) * ac.DotProduct(ac) + ac.CrossProduct(normal) * ab.DotProduct(ab)) / (2 * squared);
            var radius = center.DistanceTo(end0);
            var xAxis = (end0 - center).Normalize();
            var yAxis = normal.Normalize().CrossProduct(xAxis);
            var arc = new Arc(center, radius, 0, 2 * Math.PI, xAxis, yAxis);
            var endAngle = arc.AngleFromStart(end1);
            if (arc.AngleFromStart(pointOnArc) > endAngle)
            {
                yAxis = -yAxis;
                arc = new Arc(center, radius, 0, 2 * Math.PI, xAxis, yAxis);
                endAngle = arc.AngleFromStart(end1);
            }
            return new Arc(center, radius, 0, endAngle, xAxis, yAxis);
        }

        /// <summary>
        /// The arc about the center, from startAngle to endAngle (radians, measured from xAxis
        /// towards yAxis).
        /// </summary>
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (center == null || xAxis == null || yAxis == null)
                throw new ArgumentNullException(center == null ? nameof(center) : xAxis == null ? nameof(xAxis) : nameof(yAxis));
            if (radius <= 0)
                throw new ArgumentException("The radius must be positive.", nameof(radius));
            if (endAngle <= startAngle || endAngle - startAngle > 2 * Math.PI + AngleTolerance)
                throw new ArgumentException("The end angle must follow the start angle by at most a full turn.");
            var x = xAxis.Normalize();
            var y = yAxis.Normalize();
            if (x.GetLength() == 0 || y.GetLength() == 0 || Math.Abs(x.DotProduct(y)) > 1e-9)
                throw new ArgumentException("The axes must be perpendicular vectors.");
            if (radius * (endAngle - startAngle) < GeometryUtil.ShortCurveTolerance)
                throw new ArgumentException("Curve length is too small for Revit's tolerance.");
            return new Arc(center, radius, startAngle, endAngle, x, y);
        }

        public XYZ Center { get; }

        public double Radius { get; }

        /// <summary>
        /// Normal is internal here and the axes are private fields, while Revit's Arc exposes
        /// Normal, XDirection and YDirection as public properties.
        /// </summary>
        internal XYZ Normal => _xAxis.CrossProduct(_yAxis);

        public override double Length => Radius * (_endAngle - _startAngle);

        public override double Distance(XYZ point)
        {
            var offset = point - Center;
            var height = offset.DotProduct(Normal);
            var inPlane = offset - Normal * height;
            var radial = inPlane.GetLength();
            if (radial < 1e-12)
                return Math.Sqrt(height * height + Radius * Radius);
            if (IsOnArc(point))
                return Math.Sqrt(height * height + (radial - Radius) * (radial - Radius));
            return Math.Min(point.DistanceTo(GetEndPoint(0)), point.DistanceTo(GetEndPoint(1)));
        }

        public override IList<XYZ> Tessellate()
        {
            var sweep = _endAngle - _startAngle;
            // Tessellates in fixed steps of at most π/18 (10 degrees), so a half-turn gives 18
            // segments and even a tiny arc gives 2; Revit instead picks the point count from its
            // own internal tolerance.
            var count = Math.Max(2, (int)Math.Ceiling(sweep / (Math.PI / 18)));
            return Enumerable.Range(0, count + 1).Select(i => PointAtAngle(_startAngle + sweep * i / count)).ToList();
        }

        /// <summary>
        /// Where a line lying in the arc's plane meets the full circle.
        /// </summary>
        internal IEnumerable<XYZ> CircleLine(XYZ origin, XYZ direction)
        {
            var d = direction.Normalize();
            var w = origin - Center;
            var b = w.DotProduct(d);
            var discriminant = b * b - (w.DotProduct(w) - Radius * Radius);
            if (discriminant < -GeometryUtil.Tolerance * Radius)
                yield break;
            var root = Math.Sqrt(Math.Max(0, discriminant));
            yield return origin + d * (-b + root);
            if (root > 0)
                yield return origin + d * (-b - root);
        }

        internal override XYZ PointAtNormalized(double parameter)
        {
            return PointAtAngle(_startAngle + (_endAngle - _startAngle) * parameter);
        }

        internal override XYZ PointAtRaw(double parameter)
        {
            return PointAtAngle(parameter);
        }

        internal override IEnumerable<XYZ> PlaneIntersections(XYZ origin, XYZ normal)
        {
            var line = GeometryUtil.PlanesLine(Center, Normal, origin, normal);
            return line == null ? Enumerable.Empty<XYZ>() : CircleLine(line.Value.Point, line.Value.Direction);
        }

        internal override IEnumerable<XYZ> ExtremePoints()
        {
            var points = new List<XYZ> { GetEndPoint(0), GetEndPoint(1) };
            foreach (var (u, v) in new[] { (_xAxis.X, _yAxis.X), (_xAxis.Y, _yAxis.Y), (_xAxis.Z, _yAxis.Z) })
            {
                if (u == 0 && v == 0)
                    continue;
                var angle = Math.Atan2(v, u);
                foreach (var candidate in new[] { PointAtAngle(angle), PointAtAngle(angle + Math.PI) })
                {
                    if (IsOnArc(candidate))
                        points.Add(candidate);
                }
            }
            return points;
        }

        internal override Curve Transformed(Func<XYZ, XYZ> point, Func<XYZ, XYZ> vector)
        {
            return new Arc(point(Center), Radius, _startAngle, _endAngle, vector(_xAxis).Normalize(), vector(_yAxis).Normalize());
        }

        private XYZ PointAtAngle(double angle)
        {
            return Center + (_xAxis * Math.Cos(angle) + _yAxis * Math.Sin(angle)) * Radius;
        }

        /// <summary>
        /// The angle of the point's direction from the center, counted from the start angle
        /// onward, in [0, 2π).
        /// </summary>
        private double AngleFromStart(XYZ point)
        {
            var offset = point - Center;
            var angle = Math.Atan2(offset.DotProduct(_yAxis), offset.DotProduct(_xAxis)) - _startAngle;
            angle %= 2 * Math.PI;
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        private bool IsOnArc(XYZ point)
        {
            var angle = AngleFromStart(point);
            var sweep = _endAngle - _startAngle;
            return angle <= sweep + AngleTolerance || angle >= 2 * Math.PI - AngleTolerance;
        }
    }
}
