// Stand-in for Autodesk Revit's API: the base of geometry objects.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
        internal GeometryObject()
        {
        }
    }
}
