// Stand-in for Autodesk Revit's API: where an element is placed.
namespace Autodesk.Revit.DB
{
    public class Location
    {
        internal Location()
        {
        }
    }

    /// <summary>
    /// A point and the rotation about Z (radians) of an element placed by a point.
    /// </summary>
    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point, double rotation)
        {
            Point = point;
            Rotation = rotation;
        }

        public XYZ Point { get; internal set; }

        public double Rotation { get; internal set; }
    }

    /// <summary>
    /// The curve of an element placed along a curve.
    /// </summary>
    public class LocationCurve : Location
    {
        internal LocationCurve(Curve curve)
        {
            Curve = curve;
        }

        public Curve Curve { get; internal set; }
    }
}
