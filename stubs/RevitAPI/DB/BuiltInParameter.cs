// Stand-in for Autodesk Revit's API: the built-in parameters the add-in reads or writes.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Built-in parameters. The numbers are the stand-in's own.
    /// </summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
        INSTANCE_ELEVATION_PARAM = -1000001,
        INSTANCE_FREE_HOST_OFFSET_PARAM = -1000002,
        FAMILY_BASE_LEVEL_OFFSET_PARAM = -1000003,
        ALL_MODEL_MARK = -1000004,
        ALL_MODEL_INSTANCE_COMMENTS = -1000005,
        ALL_MODEL_TYPE_IMAGE = -1000006,
        HOST_AREA_COMPUTED = -1000007,
        CURTAIN_WALL_SYSPANEL_THICKNESS = -1000008,
        FLOOR_HEIGHTABOVELEVEL_PARAM = -1000009,
        FLOOR_ABSOLUTE_OFFSET = -1000010,
    }
}
