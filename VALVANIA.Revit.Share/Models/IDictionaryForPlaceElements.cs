/*
 * Adds the element-placement texts to IDictionaryCommon: labels for beam direction, rack, beam and
 * floor type and material, the select-frame and create buttons, and status lines for racks and
 * beams built and for a view with no assemblies.
 */
namespace VALVANIA.Revit.Share.Models
{
    internal interface IDictionaryForPlaceElements : IDictionaryCommon, IDictionaryTransaction
    {
        string View_BeamDirection { get; }
        string View_RackType { get; }
        string View_BeamType { get; }
        string View_FloorType { get; }
        string View_MainBeamDirection { get; }
        string View_Material { get; }
        string Btn_SelectFrame { get; }
        string Btn_Create { get; }

        string View_BuildRacks { get; }
        string View_BuildBeams { get; }
        string View_AlreadyBuild { get; }
        string View_CheckRack_and_Beam_type { get; }
        string View_ThereAreNotAnyAssembliesInView { get; }
    }
}
