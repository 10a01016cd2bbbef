// Stand-in for Autodesk Revit's API: an MEP space.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : SpatialElement
    {
        /// <summary>
        /// Stand-in only, for building a model: a space on the level bounded by the loops (the
        /// outer one first, then holes).
        /// </summary>
        public Space(Level level, IList<IList<Curve>> loops) : base(level, loops, BuiltInCategory.OST_MEPSpaces, "Space")
        {
            Document.AddAuthored(this);
        }

        /// <summary>
        /// Whether the point lies in the space, judged in plan.
        /// </summary>
        public bool IsPointInSpace(XYZ point)
        {
            return ContainsInPlan(point);
        }
    }
}
