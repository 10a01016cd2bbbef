// Stand-in for Autodesk Revit's API: a room or space bounded by loops of curves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A bounded region on a level: the first loop is the outer boundary, the others are holes.
    /// </summary>
    public class SpatialElement : Element
    {
        /// <summary>
        /// Height of the box above the level (feet).
        /// </summary>
        private const double BoxHeight = 8;
        private readonly List<List<Curve>> _loops;
        private readonly List<List<(double X, double Y)>> _polygons;

        internal SpatialElement(Level level, IList<IList<Curve>> loops, BuiltInCategory category, string name)
            : base((level ?? throw new ArgumentNullException(nameof(level))).Document, category, name)
        {
            if (loops == null || loops.Count == 0)
                throw new ArgumentException("A spatial element needs at least its outer loop.", nameof(loops));
            Level = level;
            _loops = loops.Select(x => (x ?? throw new ArgumentNullException(nameof(loops))).ToList()).ToList();
            _polygons = _loops.Select(x => GeometryUtil.ToPlan(GeometryUtil.LoopToPolygon(x))).ToList();
        }

        public Level Level { get; }

        public override ElementId LevelId => Level.Id;

        /// <summary>
        /// The loops' curves as given, the outer loop first.
        /// </summary>
        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
        {
            return _loops.Select(x => (IList<BoundarySegment>)x.Select(c => new BoundarySegment(c)).ToList()).ToList();
        }

        /// <summary>
        /// The plan box of the loops, from the level's elevation up a few feet.
        /// </summary>
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            var points = _loops.SelectMany(x => x).SelectMany(x => x.ExtremePoints()).ToList();
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), Level.Elevation),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), Level.Elevation + BoxHeight),
            };
        }

        /// <summary>
        /// In plan: inside or on the outer loop and not strictly inside a hole.
        /// </summary>
        internal bool ContainsInPlan(XYZ point)
        {
            if (point == null)
                throw new ArgumentNullException(nameof(point));
            if (GeometryUtil.Classify(_polygons[0], point.X, point.Y, GeometryUtil.Tolerance) < 0)
                return false;
            return _polygons.Skip(1).All(x => GeometryUtil.Classify(x, point.X, point.Y, GeometryUtil.Tolerance) <= 0);
        }
    }

    public class SpatialElementBoundaryOptions
    {
    }

    /// <summary>
    /// One curve of a boundary loop.
    /// </summary>
    public class BoundarySegment
    {
        private readonly Curve _curve;

        internal BoundarySegment(Curve curve)
        {
            _curve = curve;
        }

        public Curve GetCurve()
        {
            return _curve;
        }
    }
}
