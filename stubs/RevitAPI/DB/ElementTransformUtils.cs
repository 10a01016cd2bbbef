// Stand-in for Autodesk Revit's API: moving elements about.
using System;

namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        /// <summary>
        /// Turns the element's location about the axis by the angle (radians, right-hand rule): a
        /// point is turned and, for a vertical axis, its rotation grows by the angle; a curve has
        /// its ends turned. A model change.
        /// </summary>
        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            if (elementToRotate == null)
                throw new ArgumentNullException(nameof(elementToRotate));
            if (axis == null)
                throw new ArgumentNullException(nameof(axis));
            document.EnsureModifiable();
            var element = document.GetElement(elementToRotate) ?? throw new ArgumentException($"There is no element {elementToRotate}.", nameof(elementToRotate));
            var origin = axis.GetEndPoint(0);
            var direction = axis.Direction;
            switch (element.Location)
            {
                case LocationPoint location:
                    var oldPoint = location.Point;
                    var oldRotation = location.Rotation;
                    document.BeginChange(() =>
                    {
                        location.Point = oldPoint;
                        location.Rotation = oldRotation;
                    });
                    location.Point = GeometryUtil.Rotate(oldPoint, origin, direction, angle);
                    if (direction.CrossProduct(XYZ.BasisZ).GetLength() < 1e-9)
                        location.Rotation += angle * Math.Sign(direction.Z);
                    break;
                case LocationCurve location:
                    var oldCurve = location.Curve;
                    document.BeginChange(() => location.Curve = oldCurve);
                    location.Curve = oldCurve.Transformed(x => GeometryUtil.Rotate(x, origin, direction, angle),
                        x => GeometryUtil.RotateVector(x, direction, angle));
                    break;
                default:
                    throw new ArgumentException("The element cannot be rotated.", nameof(elementToRotate));
            }
        }
    }
}
