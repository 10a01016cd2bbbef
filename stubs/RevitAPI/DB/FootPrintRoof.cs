// Stand-in for Autodesk Revit's API: a roof made from a footprint loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A flat roof over a closed footprint on a level, one model curve per footprint edge, each
    /// with an offset above the level. With a glazing type it carries a curtain grid of panels.
    /// </summary>
    public class FootPrintRoof : Element
    {
        private readonly Level _level;
        private readonly List<ModelCurve> _edges = new List<ModelCurve>();
        private readonly Dictionary<ElementId, double> _offsets = new Dictionary<ElementId, double>();
        private RoofType _type;
        private CurtainGrid _grid;

        internal FootPrintRoof(Level level, RoofType type, IEnumerable<Curve> footprint)
            : base(level.Document, BuiltInCategory.OST_Roofs, null)
        {
            _level = level;
            _type = type;
            Polygon = GeometryUtil.ToPlan(GeometryUtil.LoopToPolygon(footprint));
        }

        /// <summary>
        /// The curtain grids: one for a roof of a glazing type, none otherwise.
        /// </summary>
        public CurtainGridSet CurtainGrids => new CurtainGridSet(_grid == null ? new CurtainGrid[0] : new[] { _grid });

        public override ElementId LevelId => _level.Id;

        internal override string NameCore => _type.Name;

        internal override bool IsNameFromType => true;

        internal List<(double X, double Y)> Polygon { get; }

        internal RoofType RoofType => _type;

        internal IEnumerable<Opening> Openings => Document.Elements.OfType<Opening>().Where(x => x.Host == this);

        internal override IEnumerable<Element> Dependents =>
            _edges.Cast<Element>().Concat(_grid?.Panels ?? Enumerable.Empty<Element>()).Concat(Openings);

        public override ElementId GetTypeId()
        {
            return _type.Id;
        }

        /// <summary>
        /// Sets the height above the level of the footprint edge's side of the roof; a model
        /// change.
        /// </summary>
        public void set_Offset(ModelCurve curve, double offset)
        {
            if (curve == null)
                throw new ArgumentNullException(nameof(curve));
            Document.EnsureModifiable();
            if (!_offsets.TryGetValue(curve.Id, out var old))
                throw new ArgumentException("The curve is not an edge of this roof's footprint.", nameof(curve));
            Document.BeginChange(() => _offsets[curve.Id] = old);
            _offsets[curve.Id] = offset;
        }

        /// <summary>
        /// The footprint's plan box, between the lowest and highest edge offsets.
        /// </summary>
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            var low = _level.Elevation + (_offsets.Count == 0 ? 0 : _offsets.Values.Min());
            var high = _level.Elevation + (_offsets.Count == 0 ? 0 : _offsets.Values.Max());
            return new BoundingBoxXYZ
            {
                Min = new XYZ(Polygon.Min(p => p.X), Polygon.Min(p => p.Y), low),
                Max = new XYZ(Polygon.Max(p => p.X), Polygon.Max(p => p.Y), high),
            };
        }

        /// <summary>
        /// Adds the footprint edges (already in the books) and the grid of a glazing type.
        /// </summary>
        internal void Initialize(IEnumerable<ModelCurve> edges)
        {
            foreach (var edge in edges)
            {
                _edges.Add(edge);
                _offsets[edge.Id] = 0;
            }
            if (_type.PanelType != null)
            {
                _grid = new CurtainGrid(this);
                _grid.Regenerate();
            }
        }

        internal void RegenerateGrid()
        {
            _grid?.Regenerate();
        }

        internal override void ChangeType(ElementType type)
        {
            if (type is not RoofType roofType)
                throw new ArgumentException("The type is not a roof type.");
            var oldType = _type;
            var oldGrid = _grid;
            Document.BeginChange(() =>
            {
                _type = oldType;
                _grid = oldGrid;
            });
            _type = roofType;
            if (roofType.PanelType == null)
            {
                _grid?.RemovePanels();
                _grid = null;
            }
            else
            {
                _grid ??= new CurtainGrid(this);
                _grid.Regenerate();
            }
        }
    }
}
