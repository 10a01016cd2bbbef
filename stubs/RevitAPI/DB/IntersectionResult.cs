// Stand-in for Autodesk Revit's API: results of intersecting curves and faces.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// How two geometries relate.
    /// </summary>
    public enum SetComparisonResult
    {
        Disjoint,
        Overlap,
        Subset,
        Superset,
        Equal,
    }

    public class IntersectionResult
    {
        internal IntersectionResult(XYZ point)
        {
            XYZPoint = point;
        }

        public XYZ XYZPoint { get; }
    }

    public class IntersectionResultArray
    {
        private readonly List<IntersectionResult> _results;

        internal IntersectionResultArray(IEnumerable<XYZ> points)
        {
            _results = points.Select(x => new IntersectionResult(x)).ToList();
        }

        public int Size => _results.Count;

        public IntersectionResult get_Item(int index)
        {
            return _results[index];
        }
    }
}
