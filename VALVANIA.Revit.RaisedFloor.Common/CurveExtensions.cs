/*
 * Reports whether a line lies within one degree of the X axis, in either direction.
 */
using Autodesk.Revit.DB;
using System;

namespace VALVANIA.Revit.RaisedFloor.Common;

internal static class CurveExtensions
{
    public static bool IsHorizontal(this Curve curve)
    {
        var degreeAngle = 1;
        double angle = Math.PI / 180 * degreeAngle;
        var value = (curve as Line).Direction.AngleTo(XYZ.BasisX);
        // The second range accepts lines pointing near negative X, such as an angle of 179.5
        // degrees.
        if ((-angle <= value && value <= angle) || (-angle + Math.PI <= value && value <= angle + Math.PI))
            return true;
        return false;
    }
}
