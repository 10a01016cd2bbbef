// Stand-in for Autodesk Revit's API: what a command or application reports back.
namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded,
        Failed,
        Cancelled,
    }
}
