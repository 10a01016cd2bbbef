// Stand-in for Autodesk Revit's API: a flat polygonal face.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A face lying in a plane, bounded by a polygon.
    /// </summary>
    public class PlanarFace : Face
    {
        private readonly List<XYZ> _vertices;
        private readonly XYZ _u;
        private readonly XYZ _v;

        internal PlanarFace(IEnumerable<XYZ> vertices, XYZ normal)
        {
            _vertices = vertices.ToList();
            FaceNormal = normal.Normalize();
            _u = (_vertices.Skip(1).First(x => x.DistanceTo(_vertices[0]) > GeometryUtil.Tolerance) - _vertices[0]).Normalize();
            _v = FaceNormal.CrossProduct(_u);
        }

        /// <summary>
        /// A vertex of the face.
        /// </summary>
        public XYZ Origin => _vertices[0];

        /// <summary>
        /// The unit normal pointing out of the solid.
        /// </summary>
        public XYZ FaceNormal { get; }

        public override double Area => Math.Abs(GeometryUtil.SignedArea(Flatten(_vertices)));

        /// <summary>
        /// The points where the curve crosses the face's plane inside its boundary (the boundary
        /// counts, within a small tolerance). A curve lying in the plane does not cross it.
        /// </summary>
        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            if (curve == null)
                throw new ArgumentNullException(nameof(curve));
            results = null;
            var polygon = Flatten(_vertices);
            var points = new List<XYZ>();
            foreach (var point in curve.PlaneIntersections(Origin, FaceNormal))
            {
                if (curve.Distance(point) >= GeometryUtil.Tolerance)
                    continue;
                var (x, y) = Flatten(new[] { point })[0];
                if (GeometryUtil.Classify(polygon, x, y, GeometryUtil.Tolerance) >= 0
                    && !points.Any(p => p.IsAlmostEqualTo(point, GeometryUtil.Tolerance)))
                    points.Add(point);
            }
            if (points.Count == 0)
                return SetComparisonResult.Disjoint;
            results = new IntersectionResultArray(points);
            return SetComparisonResult.Overlap;
        }

        private List<(double X, double Y)> Flatten(IEnumerable<XYZ> points)
        {
            return points.Select(p => ((p - Origin).DotProduct(_u), (p - Origin).DotProduct(_v))).ToList();
        }
    }
}
