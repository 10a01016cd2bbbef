// Stand-in for Autodesk Revit's API: the structural role of a placed instance.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        NonStructural,
    }
}
