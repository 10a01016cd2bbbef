// Stand-in for Autodesk Revit's API: the id of an element in a document's books.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Identifies an element within its document. Two ids are equal when their integers are.
    /// </summary>
    public class ElementId : IEquatable<ElementId>
    {
        /// <summary>
        /// The id no element has (-1).
        /// </summary>
        public static ElementId InvalidElementId { get; } = new ElementId(-1);

        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public int IntegerValue { get; }

        public bool Equals(ElementId other)
        {
            return other is not null && other.IntegerValue == IntegerValue;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ElementId);
        }

        public override int GetHashCode()
        {
            return IntegerValue.GetHashCode();
        }

        public override string ToString()
        {
            return IntegerValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool operator ==(ElementId left, ElementId right)
        {
            if (left is null)
                return right is null;
            return left.Equals(right);
        }

        public static bool operator !=(ElementId left, ElementId right)
        {
            return !(left == right);
        }
    }
}
