// Stand-in for Autodesk Revit's API: the curtain grid of a glazed roof and its panels.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Grid lines across a glazed roof. The cells are the rectangles between the footprint box's
    /// edges and the grid lines; each cell with area inside the footprint (less the openings)
    /// holds one panel. The panels are made anew whenever the grid, the openings or the type
    /// change.
    /// </summary>
    public class CurtainGrid
    {
        private const double MinimalPanelArea = 1e-6;
        private readonly FootPrintRoof _roof;
        private readonly List<double> _uLines = new List<double>();
        private readonly List<double> _vLines = new List<double>();
        private List<ElementId> _panelIds = new List<ElementId>();

        internal CurtainGrid(FootPrintRoof roof)
        {
            _roof = roof;
        }

        internal IEnumerable<Element> Panels => _panelIds.Select(_roof.Document.GetElement).Where(x => x != null);

        /// <summary>
        /// Adds a grid line through the point across the whole roof: a U line runs along X (at the
        /// point's Y), a V line along Y (at its X). Throws when the line misses the roof or one is
        /// there already; a model change.
        /// </summary>
        public void AddGridLine(bool isUGridLine, XYZ point, bool oneSegmentOnly)
        {
            if (point == null)
                throw new ArgumentNullException(nameof(point));
            var document = _roof.Document;
            document.EnsureModifiable();
            var polygon = _roof.Polygon;
            var lines = isUGridLine ? _uLines : _vLines;
            var value = isUGridLine ? point.Y : point.X;
            var min = isUGridLine ? polygon.Min(p => p.Y) : polygon.Min(p => p.X);
            var max = isUGridLine ? polygon.Max(p => p.Y) : polygon.Max(p => p.X);
            if (value <= min + GeometryUtil.Tolerance || value >= max - GeometryUtil.Tolerance)
                throw new ArgumentException("The grid line does not cross the roof.", nameof(point));
            if (lines.Any(x => Math.Abs(x - value) <= GeometryUtil.Tolerance))
                throw new ArgumentException("There is a grid line there already.", nameof(point));
            document.BeginChange(() => lines.Remove(value));
            lines.Add(value);
            Regenerate();
        }

        public ICollection<ElementId> GetPanelIds()
        {
            return _panelIds.ToList();
        }

        internal void RemovePanels()
        {
            var document = _roof.Document;
            var old = _panelIds;
            document.BeginChange(() => _panelIds = old);
            _panelIds = new List<ElementId>();
            var deleted = new List<ElementId>();
            foreach (var id in old)
            {
                var panel = document.GetElement(id);
                if (panel != null)
                    document.Remove(panel, deleted);
            }
        }

        internal void Regenerate()
        {
            RemovePanels();
            var document = _roof.Document;
            var panelType = _roof.RoofType.PanelType;
            var polygon = _roof.Polygon;
            var holes = _roof.Openings.Select(x => x.Polygon).ToList();
            var xs = Bounds(polygon.Min(p => p.X), polygon.Max(p => p.X), _vLines);
            var ys = Bounds(polygon.Min(p => p.Y), polygon.Max(p => p.Y), _uLines);
            for (var j = 1; j < ys.Count; j++)
            {
                for (var i = 1; i < xs.Count; i++)
                {
                    var area = GeometryUtil.ClippedArea(polygon, xs[i - 1], ys[j - 1], xs[i], ys[j])
                        - holes.Sum(x => GeometryUtil.ClippedArea(x, xs[i - 1], ys[j - 1], xs[i], ys[j]));
                    if (area <= MinimalPanelArea)
                        continue;
                    var panel = new Panel(panelType, _roof.LevelId, area);
                    document.AddCreated(panel);
                    _panelIds.Add(panel.Id);
                }
            }
        }

        private static List<double> Bounds(double min, double max, IEnumerable<double> lines)
        {
            return new[] { min }.Concat(lines.OrderBy(x => x)).Concat(new[] { max }).ToList();
        }
    }
}
