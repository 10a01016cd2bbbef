// Stand-in for Autodesk Revit's API: a flat floor slab.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A slab on a level: its top lies at the level's elevation plus the height above the level,
    /// its bottom one thickness lower.
    /// </summary>
    public class Floor : Element
    {
        private readonly Level _level;
        private readonly List<(double X, double Y)> _polygon;
        private readonly double _thickness;
        private readonly Parameter _heightAboveLevel;

        /// <summary>
        /// Stand-in only, for building a model: a floor on the level with the boundary loop.
        /// </summary>
        public Floor(Level level, IList<Curve> loop, double thickness, double heightAboveLevel)
            : base((level ?? throw new ArgumentNullException(nameof(level))).Document, BuiltInCategory.OST_Floors, "Floor")
        {
            if (thickness <= 0)
                throw new ArgumentException("A floor needs a positive thickness.", nameof(thickness));
            _level = level;
            _thickness = thickness;
            _polygon = GeometryUtil.ToPlan(GeometryUtil.LoopToPolygon(loop));
            if (GeometryUtil.SignedArea(_polygon) < 0)
                _polygon.Reverse();
            _heightAboveLevel = AddBuiltInParameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM, "Height Offset From Level", StorageType.Double, heightAboveLevel);
            AddComputedParameter(BuiltInParameter.FLOOR_ABSOLUTE_OFFSET, "Elevation at Top", StorageType.Double, () => TopElevation);
            Document.AddAuthored(this);
        }

        public override ElementId LevelId => _level.Id;

        private double TopElevation => _level.Elevation + _heightAboveLevel.AsDouble();

        /// <summary>
        /// One solid with planar faces: top, bottom and one side per boundary edge.
        /// </summary>
        public override GeometryElement get_Geometry(Options options)
        {
            var top = TopElevation;
            var bottom = top - _thickness;
            var faces = new List<Face>
            {
                new PlanarFace(_polygon.Select(p => new XYZ(p.X, p.Y, top)), XYZ.BasisZ),
                new PlanarFace(_polygon.AsEnumerable().Reverse().Select(p => new XYZ(p.X, p.Y, bottom)), -XYZ.BasisZ),
            };
            for (var i = 0; i < _polygon.Count; i++)
            {
                var a = _polygon[i];
                var b = _polygon[(i + 1) % _polygon.Count];
                var outward = new XYZ(b.Y - a.Y, a.X - b.X, 0);
                faces.Add(new PlanarFace(new[]
                {
                    new XYZ(a.X, a.Y, bottom), new XYZ(b.X, b.Y, bottom), new XYZ(b.X, b.Y, top), new XYZ(a.X, a.Y, top),
                }, outward));
            }
            return new GeometryElement(new[] { new Solid(faces) });
        }

        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            var top = TopElevation;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(_polygon.Min(p => p.X), _polygon.Min(p => p.Y), top - _thickness),
                Max = new XYZ(_polygon.Max(p => p.X), _polygon.Max(p => p.Y), top),
            };
        }
    }
}
