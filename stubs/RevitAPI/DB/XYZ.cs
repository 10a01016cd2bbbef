// Stand-in for Autodesk Revit's API: a point or vector in model space (feet).
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An immutable triple of coordinates.
    /// </summary>
    public class XYZ
    {
        public XYZ() : this(0, 0, 0)
        {
        }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static XYZ BasisX { get; } = new XYZ(1, 0, 0);

        public static XYZ BasisZ { get; } = new XYZ(0, 0, 1);

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public static XYZ operator +(XYZ left, XYZ right)
        {
            return new XYZ(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        }

        public static XYZ operator -(XYZ left, XYZ right)
        {
            return new XYZ(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
        }

        public static XYZ operator -(XYZ source)
        {
            return new XYZ(-source.X, -source.Y, -source.Z);
        }

        public static XYZ operator *(XYZ source, double value)
        {
            return new XYZ(source.X * value, source.Y * value, source.Z * value);
        }

        public static XYZ operator *(double value, XYZ source)
        {
            return source * value;
        }

        public static XYZ operator /(XYZ source, double value)
        {
            return new XYZ(source.X / value, source.Y / value, source.Z / value);
        }

        public double GetLength()
        {
            return Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        /// <summary>
        /// The unit vector of the same direction; a zero vector stays zero.
        /// </summary>
        public XYZ Normalize()
        {
            var length = GetLength();
            return length == 0 ? new XYZ(0, 0, 0) : this / length;
        }

        public double DotProduct(XYZ source)
        {
            return X * source.X + Y * source.Y + Z * source.Z;
        }

        public XYZ CrossProduct(XYZ source)
        {
            return new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);
        }

        public double DistanceTo(XYZ source)
        {
            return (this - source).GetLength();
        }

        /// <summary>
        /// The angle between the two vectors, from 0 to π.
        /// </summary>
        public double AngleTo(XYZ source)
        {
            return Math.Atan2(CrossProduct(source).GetLength(), DotProduct(source));
        }

        public bool IsAlmostEqualTo(XYZ source)
        {
            return IsAlmostEqualTo(source, 1e-9);
        }

        public bool IsAlmostEqualTo(XYZ source, double tolerance)
        {
            return DistanceTo(source) <= tolerance;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.#########}, {1:0.#########}, {2:0.#########})", X, Y, Z);
        }
    }
}
