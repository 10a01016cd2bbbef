// Stand-in for Autodesk Revit's API: how a parameter stores its value.
namespace Autodesk.Revit.DB
{
    public enum StorageType
    {
        None,
        Integer,
        Double,
        String,
        ElementId,
    }
}
