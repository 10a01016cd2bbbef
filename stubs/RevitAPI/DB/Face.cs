// Stand-in for Autodesk Revit's API: a bounded face of a solid.
namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        internal Face()
        {
        }

        public abstract double Area { get; }

        /// <summary>
        /// Overlap with the points where the curve passes through the face, Disjoint otherwise.
        /// </summary>
        public abstract SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results);
    }
}
