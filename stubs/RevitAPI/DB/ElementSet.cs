// Stand-in for Autodesk Revit's API: the set of elements handed to a command.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Elements a command may report back; the add-in only passes it along.
    /// </summary>
    public class ElementSet
    {
    }
}
