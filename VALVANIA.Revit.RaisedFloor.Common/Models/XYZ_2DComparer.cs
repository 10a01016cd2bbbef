/*
 * Orders points by X + Y, ignoring Z; (1, 2) sorts after (2, 0) since 3 > 2, and points on one
 * diagonal tie.
 */
using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace VALVANIA.Revit.RaisedFloor.Common.Models
{
    internal class XYZ_2DComparer : IComparer<XYZ>
    {
        public int Compare(XYZ x, XYZ y)
        {
            if (x.X + x.Y < y.X + y.Y)
                return -1;
            if (x.X + x.Y > y.X + y.Y)
                return 1;
            else
                return 0;
        }
    }
}
