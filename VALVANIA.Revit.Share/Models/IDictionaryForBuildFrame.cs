/*
 * Adds the preview and frame-building texts to IDictionaryCommon: captions for the build and
 * editing buttons, labels for height, placement surface and offsets, and warnings for a missing
 * line or point type or a height that is too small. Listing IDictionaryTransaction again adds no
 * members, because IDictionaryCommon already inherits it.
 */
namespace VALVANIA.Revit.Share.Models
{
    internal interface IDictionaryForBuildFrame : IDictionaryCommon, IDictionaryTransaction
    {
        string Preview { get; }
        string BuildType { get; }
        string Btn_Build { get; }
        string Btn_SeparateAndClear { get; }
        string Btn_DeleteElement { get; }
        string Btn_AddLine { get; }
        string Btn_AddPoint { get; }
        string View_Height { get; }
        string View_PlaceFace { get; }
        string View_Offset { get; }
        string View_Move { get; }


        string View_LineSymbolIsNull { get; }
        string View_PointSymbolIsNull { get; }
        string View_HeightIsTooSmall { get; }
        string View_XOffset { get; }
        string View_YOffset { get; }
        string View_Level { get; }
        string View_Slab { get; }
        string View_Floor { get; }
    }
}
