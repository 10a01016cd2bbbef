// Stand-in for Autodesk Revit's API: a bounded curve (line or arc) with real arithmetic.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A bounded curve. Curves taken from an element's geometry carry references to that element.
    /// </summary>
    public abstract class Curve : GeometryObject
    {
        internal Curve()
        {
        }

        /// <summary>
        /// The element whose geometry this curve is, when taken with references computed.
        /// </summary>
        internal ElementId ReferenceOwner { get; private set; }

        public abstract double Length { get; }

        public XYZ GetEndPoint(int index)
        {
            if (index != 0 && index != 1)
                throw new ArgumentOutOfRangeException(nameof(index), "The end index is 0 or 1.");
            return Evaluate(index, true);
        }

        /// <summary>
        /// The point at the parameter: normalized 0..1 from end to end, or raw (feet along a line,
        /// radians on an arc).
        /// </summary>
        public XYZ Evaluate(double parameter, bool normalized)
        {
            return normalized ? PointAtNormalized(parameter) : PointAtRaw(parameter);
        }

        /// <summary>
        /// The shortest distance from the point to the bounded curve.
        /// </summary>
        public abstract double Distance(XYZ point);

        /// <summary>
        /// Points along the curve, both ends included.
        /// </summary>
        public abstract IList<XYZ> Tessellate();

        public Reference GetEndPointReference(int index)
        {
            if (index != 0 && index != 1)
                throw new ArgumentOutOfRangeException(nameof(index), "The end index is 0 or 1.");
            return ReferenceOwner == null ? null : new Reference(ReferenceOwner);
        }

        /// <summary>
        /// Overlap with the meeting points for curves that cross or touch; Disjoint without
        /// contact; Equal, Subset or Superset for curves on one carrier (a line, a circle) that
        /// share a piece, Overlap with the shared piece's ends when they share part of it.
        /// </summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            if (curve == null)
                throw new ArgumentNullException(nameof(curve));
            resultArray = null;
            if (SharesCarrierWith(curve))
                return CompareOnCarrier(curve, out resultArray);

            var points = new List<XYZ>();
            foreach (var point in CarrierIntersections(curve))
            {
                if (Distance(point) < GeometryUtil.Tolerance && curve.Distance(point) < GeometryUtil.Tolerance
                    && !points.Any(x => x.IsAlmostEqualTo(point, GeometryUtil.Tolerance)))
                    points.Add(point);
            }
            if (points.Count == 0)
                return SetComparisonResult.Disjoint;
            resultArray = new IntersectionResultArray(points);
            return SetComparisonResult.Overlap;
        }

        internal abstract XYZ PointAtNormalized(double parameter);

        internal abstract XYZ PointAtRaw(double parameter);

        /// <summary>
        /// Where the curve's carrier (infinite line, full circle) meets the plane.
        /// </summary>
        internal abstract IEnumerable<XYZ> PlaneIntersections(XYZ origin, XYZ normal);

        /// <summary>
        /// Points where the box of the curve is reached.
        /// </summary>
        internal abstract IEnumerable<XYZ> ExtremePoints();

        /// <summary>
        /// A copy moved by the functions for points and for directions.
        /// </summary>
        internal abstract Curve Transformed(Func<XYZ, XYZ> point, Func<XYZ, XYZ> vector);

        internal Curve WithReferences(ElementId owner)
        {
            var copy = Transformed(x => x, x => x);
            copy.ReferenceOwner = owner;
            return copy;
        }

        private bool SharesCarrierWith(Curve other)
        {
            if (this is Line a && other is Line b)
            {
                var parallel = a.Direction.CrossProduct(b.Direction).GetLength() < 1e-9;
                return parallel && a.Direction.CrossProduct(b.GetEndPoint(0) - a.GetEndPoint(0)).GetLength() < GeometryUtil.Tolerance;
            }
            if (this is Arc c && other is Arc d)
            {
                return c.Center.IsAlmostEqualTo(d.Center, GeometryUtil.Tolerance)
                    && Math.Abs(c.Radius - d.Radius) < GeometryUtil.Tolerance
                    && c.Normal.CrossProduct(d.Normal).GetLength() < 1e-9;
            }
            return false;
        }

        private SetComparisonResult CompareOnCarrier(Curve other, out IntersectionResultArray resultArray)
        {
            bool On(Curve curve, XYZ point) => curve.Distance(point) < GeometryUtil.Tolerance;
            var thisInOther = On(other, GetEndPoint(0)) && On(other, GetEndPoint(1)) && On(other, Evaluate(0.5, true));
            var otherInThis = On(this, other.GetEndPoint(0)) && On(this, other.GetEndPoint(1)) && On(this, other.Evaluate(0.5, true));

            var points = new List<XYZ>();
            foreach (var point in new[] { GetEndPoint(0), GetEndPoint(1) }.Where(x => On(other, x))
                .Concat(new[] { other.GetEndPoint(0), other.GetEndPoint(1) }.Where(x => On(this, x))))
            {
                if (!points.Any(x => x.IsAlmostEqualTo(point, GeometryUtil.Tolerance)))
                    points.Add(point);
            }
            resultArray = points.Count == 0 ? null : new IntersectionResultArray(points);
            if (thisInOther && otherInThis)
                return SetComparisonResult.Equal;
            if (thisInOther)
                return SetComparisonResult.Subset;
            if (otherInThis)
                return SetComparisonResult.Superset;
            return points.Count == 0 ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }

        private IEnumerable<XYZ> CarrierIntersections(Curve other)
        {
            if (this is Line a && other is Line b)
                return LineLine(a, b);
            if (this is Line line && other is Arc arc)
                return LineArc(line, arc);
            if (this is Arc arc1 && other is Line line1)
                return LineArc(line1, arc1);
            var c = (Arc)this;
            var d = (Arc)other;
            if (c.Normal.CrossProduct(d.Normal).GetLength() >= 1e-9)
                return c.PlaneIntersections(d.Center, d.Normal);
            if (Math.Abs((d.Center - c.Center).DotProduct(c.Normal)) >= GeometryUtil.Tolerance)
                return Enumerable.Empty<XYZ>();
            return CircleCircle(c, d);
        }

        private static IEnumerable<XYZ> LineLine(Line a, Line b)
        {
            var p1 = a.GetEndPoint(0);
            var d1 = a.GetEndPoint(1) - p1;
            var p2 = b.GetEndPoint(0);
            var d2 = b.GetEndPoint(1) - p2;
            var r = p1 - p2;
            double aa = d1.DotProduct(d1), bb = d1.DotProduct(d2), ee = d2.DotProduct(d2);
            double c = d1.DotProduct(r), f = d2.DotProduct(r);
            var denominator = aa * ee - bb * bb;
            if (denominator <= 1e-18 * aa * ee)
                yield break;
            var s = (bb * f - c * ee) / denominator;
            var t = (aa * f - bb * c) / denominator;
            var q1 = p1 + d1 * s;
            var q2 = p2 + d2 * t;
            if (q1.DistanceTo(q2) < GeometryUtil.Tolerance)
                yield return (q1 + q2) / 2;
        }

        private static IEnumerable<XYZ> LineArc(Line line, Arc arc)
        {
            var origin = line.GetEndPoint(0);
            var direction = line.Direction;
            var inPlane = Math.Abs(direction.DotProduct(arc.Normal)) < 1e-9
                && Math.Abs((origin - arc.Center).DotProduct(arc.Normal)) < GeometryUtil.Tolerance;
            return inPlane ? arc.CircleLine(origin, direction) : line.PlaneIntersections(arc.Center, arc.Normal);
        }

        private static IEnumerable<XYZ> CircleCircle(Arc c, Arc d)
        {
            var between = d.Center - c.Center;
            var distance = between.GetLength();
            if (distance < GeometryUtil.Tolerance)
                yield break;
            var a = (c.Radius * c.Radius - d.Radius * d.Radius + distance * distance) / (2 * distance);
            var hSquared = c.Radius * c.Radius - a * a;
            if (hSquared < -GeometryUtil.Tolerance)
                yield break;
            var axis = between / distance;
            var foot = c.Center + axis * a;
            var h = Math.Sqrt(Math.Max(0, hSquared));
            var across = c.Normal.CrossProduct(axis);
            yield return foot + across * h;
            if (h > 0)
                yield return foot - across * h;
        }
    }
}
