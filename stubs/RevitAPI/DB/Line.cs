// Stand-in for Autodesk Revit's API: a bounded straight line.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        private readonly XYZ _start;
        private readonly XYZ _end;

        private Line(XYZ start, XYZ end)
        {
            _start = start;
            _end = end;
        }

        /// <summary>
        /// The line between two points; throws when they are closer than Revit's short-curve
        /// tolerance.
        /// </summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1 == null)
                throw new ArgumentNullException(nameof(endpoint1));
            if (endpoint2 == null)
                throw new ArgumentNullException(nameof(endpoint2));
            if (endpoint1.DistanceTo(endpoint2) < GeometryUtil.ShortCurveTolerance)
                throw new ArgumentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, endpoint2);
        }

        /// <summary>
        /// The unit direction from the first end to the second.
        /// </summary>
        public XYZ Direction => (_end - _start).Normalize();

        /// <summary>
        /// The first end.
        /// </summary>
        public XYZ Origin => _start;

        public override double Length => _start.DistanceTo(_end);

        public override double Distance(XYZ point)
        {
            var d = _end - _start;
            var t = Math.Clamp((point - _start).DotProduct(d) / d.DotProduct(d), 0, 1);
            return point.DistanceTo(_start + d * t);
        }

        public override IList<XYZ> Tessellate()
        {
            return new List<XYZ> { _start, _end };
        }

        internal override XYZ PointAtNormalized(double parameter)
        {
            return _start + (_end - _start) * parameter;
        }

        internal override XYZ PointAtRaw(double parameter)
        {
            return _start + Direction * parameter;
        }

        internal override IEnumerable<XYZ> PlaneIntersections(XYZ origin, XYZ normal)
        {
            var d = _end - _start;
            var denominator = d.DotProduct(normal);
            if (Math.Abs(denominator) < 1e-12 * d.GetLength() * normal.GetLength())
                yield break;
            yield return _start + d * ((origin - _start).DotProduct(normal) / denominator);
        }

        internal override IEnumerable<XYZ> ExtremePoints()
        {
            return new[] { _start, _end };
        }

        internal override Curve Transformed(Func<XYZ, XYZ> point, Func<XYZ, XYZ> vector)
        {
            return new Line(point(_start), point(_end));
        }
    }
}
