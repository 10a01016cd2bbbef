// Stand-in for Autodesk Revit's API: what the user is asked to pick.
namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType
    {
        Element,
    }
}
