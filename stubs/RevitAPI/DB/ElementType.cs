// Stand-in for Autodesk Revit's API: the base of element types.
using System.Drawing;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A type that instances are made of.
    /// </summary>
    public abstract class ElementType : Element
    {
        internal ElementType(Document document, BuiltInCategory? category, string name) : base(document, category, name)
        {
        }

        /// <summary>
        /// The name of the family the type belongs to (a loadable or a system family).
        /// </summary>
        public abstract string FamilyName { get; }

        /// <summary>
        /// A blank preview picture of the requested size.
        /// </summary>
        public Bitmap GetPreviewImage(Size size)
        {
            return new Bitmap(size.Width, size.Height);
        }
    }
}
