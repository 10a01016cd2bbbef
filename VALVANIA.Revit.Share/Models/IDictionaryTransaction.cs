/*
 * Declares fifteen Tr_ strings, each a short action phrase: creating elements, assemblies, grids,
 * frames, floors, voids and panels, loading families, naming the frame, dimensions, and four
 * checks. IDictionaryCommon inherits it, so every dictionary interface except
 * IDictionaryForSpecification carries these strings.
 */
namespace VALVANIA.Revit.Share.Models
{
    internal interface IDictionaryTransaction
    {
        string Tr_CreateElements { get; }
        string Tr_CreateAssembly { get; }
        string Tr_CreateGrid { get; }
        string Tr_LoadFamily { get; }
        string Tr_SetFrameName { get; }
        string Tr_CreateFrame { get; }
        string Tr_CreateFrameAssembly { get; }
        string Tr_Dimensions { get; }
        string Tr_CreateFloor { get; }
        string Tr_CreateVoids { get; }
        string Tr_CreatePanels { get; }
        string Tr_CheckFrame { get; }
        string Tr_CheckBeams { get; }
        string Tr_CheckRacks { get; }
        string Tr_CheckPanels { get; }
    }
}
