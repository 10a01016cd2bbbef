// Stand-in for Autodesk Revit's API: the built-in categories the add-in and the stand-in use.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Built-in categories. The numbers are the stand-in's own; a category's id is its number.
    /// </summary>
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_GenericModel = -2000001,
        OST_Levels = -2000002,
        OST_Views = -2000003,
        OST_Assemblies = -2000004,
        OST_Rooms = -2000005,
        OST_MEPSpaces = -2000006,
        OST_Floors = -2000007,
        OST_Roofs = -2000008,
        OST_CurtainWallPanels = -2000009,
        OST_Lines = -2000010,
        OST_Dimensions = -2000011,
    }
}
