using Autodesk.Revit.DB;
using System;

namespace VALVANIA.Revit.RaisedFloor.Common
{
    internal static class XYZExtensions
    {
        /// <summary>
        /// Rounds each coordinate to a whole unit before comparing, e.g. 2.4 and 1.6 both give 2;
        /// values near .5 can fall either way.
        /// </summary>
        public static bool IsEquel(this XYZ p1, XYZ p2)
        {
            if (Math.Round(p1.X) == Math.Round(p2.X) && Math.Round(p1.Y) == Math.Round(p2.Y) && Math.Round(p1.Z) == Math.Round(p2.Z))
                return true;
            else
                return false;
        }

        /// <summary>
        /// A bounding-box test on X and Y: it does not check that the point lies on the line
        /// itself, only inside the box spanned by the endpoints.
        /// </summary>
        public static bool Is2DPointOnLine(this XYZ point, Curve line)
        {
            var pointX = point.X;
            var pointY = point.Y;
            var lineStartX = line.GetEndPoint(0).X;
            var lineStartY = line.GetEndPoint(0).Y;
            var lineEndX = line.GetEndPoint(1).X;
            var lineEndY = line.GetEndPoint(1).Y;

            // The product is non-negative only when pointX lies between the endpoints, and it can
            // be at most the squared span.
            var temp_1 = (pointX - lineStartX) * (lineEndX - pointX);
            var temp_2 = Math.Pow(lineStartX - lineEndX, 2);

            var temp_3 = (pointY - lineStartY) * (lineEndY - pointY);
            var temp_4 = Math.Pow(lineStartY - lineEndY, 2);

            if ((0 <= temp_1 && temp_1 <= temp_2) && (0 <= temp_3 && temp_3 <= temp_4))
                return true;
            else
                return false;
        }
    }
}
