/*
 * Plan-geometry helpers on XYZ: tolerance-based point equality and a test whether a point lies
 * between a curve's endpoints.
 */
using Autodesk.Revit.DB;
using System;

namespace VALVANIA.Revit.RaisedFloor.Common
{
    internal static class XYZExtensions
    {
        /// <summary>
        /// Points closer than 0.01 feet are the same point, the tolerance FrameService also takes
        /// for a point on a line.
        /// </summary>
        public static bool IsEqual(this XYZ p1, XYZ p2)
        {
            if (p1.DistanceTo(p2) < 0.01)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Tests only X and Y, ignoring Z and any bend of the curve: each product is non-negative
        /// exactly when the point lies between the endpoints on that axis. For the segment
        /// (0,0)-(10,0), point (5,0) gives 25 and 0 and passes; (5,1) gives -1 on Y and fails.
        /// </summary>
        public static bool Is2DPointOnLine(this XYZ point, Curve line)
        {
            var pointX = point.X;
            var pointY = point.Y;
            var lineStartX = line.GetEndPoint(0).X;
            var lineStartY = line.GetEndPoint(0).Y;
            var lineEndX = line.GetEndPoint(1).X;
            var lineEndY = line.GetEndPoint(1).Y;

            var productX = (pointX - lineStartX) * (lineEndX - pointX);
            var spanXSquared = Math.Pow(lineStartX - lineEndX, 2);

            var productY = (pointY - lineStartY) * (lineEndY - pointY);
            var spanYSquared = Math.Pow(lineStartY - lineEndY, 2);

            if ((0 <= productX && productX <= spanXSquared) && (0 <= productY && productY <= spanYSquared))
                return true;
            else
                return false;
        }
    }
}
