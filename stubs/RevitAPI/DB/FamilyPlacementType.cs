// Stand-in for Autodesk Revit's API: how instances of a family are placed.
namespace Autodesk.Revit.DB
{
    public enum FamilyPlacementType
    {
        OneLevelBased,
        WorkPlaneBased,
        CurveBased,
    }
}
