// Stand-in for Autodesk Revit's API: a dimension drawn in a view.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A dimension along a line over the references it measures.
    /// </summary>
    public class Dimension : Element
    {
        internal Dimension(View view, Line line, ReferenceArray references)
            : base(view.Document, BuiltInCategory.OST_Dimensions, "Linear Dimension")
        {
            Curve = line;
            References = references;
        }

        public Curve Curve { get; }

        public ReferenceArray References { get; }
    }
}
