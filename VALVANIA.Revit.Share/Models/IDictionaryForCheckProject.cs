/*
 * Adds to IDictionaryCommon a families-loaded note and a label for each check step: frame
 * families, beam families, rack families and panel types.
 */
namespace VALVANIA.Revit.Share.Models
{
    internal interface IDictionaryForCheckProject : IDictionaryCommon, IDictionaryTransaction
    {
        string View_FamiliesInProject { get; }
        string View_FrameFamiliesChecking { get; }
        string View_BeamsFamiliesChecking { get; }
        string View_RacksFamiliesChecking { get; }
        string View_PanelTypesChecking { get; }
    }
}
