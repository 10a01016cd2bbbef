// Stand-in for Autodesk Revit's API: the geometry a family instance takes from its symbol.
namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
        internal GeometryInstance(GeometryElement symbolGeometry)
        {
            SymbolGeometry = symbolGeometry;
        }

        public GeometryElement SymbolGeometry { get; }
    }
}
