// Stand-in for Autodesk Revit's API: a room.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
        /// <summary>
        /// Stand-in only, for building a model: a room on the level bounded by the loops (the outer
        /// one first, then holes).
        /// </summary>
        public Room(Level level, IList<IList<Curve>> loops) : base(level, loops, BuiltInCategory.OST_Rooms, "Room")
        {
            Document.AddAuthored(this);
        }

        /// <summary>
        /// Whether the point lies in the room, judged in plan.
        /// </summary>
        public bool IsPointInRoom(XYZ point)
        {
            return ContainsInPlan(point);
        }
    }
}
