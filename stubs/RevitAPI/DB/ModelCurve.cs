// Stand-in for Autodesk Revit's API: a model line (here, an edge of a roof's footprint).
namespace Autodesk.Revit.DB
{
    public class ModelCurve : Element
    {
        internal ModelCurve(Document document, Curve curve) : base(document, BuiltInCategory.OST_Lines, "Model Lines")
        {
            GeometryCurve = curve;
        }

        public Curve GeometryCurve { get; }
    }
}
