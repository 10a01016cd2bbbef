/*
 * Adds one yes/no prompt asking whether the loaded families should load again.
 */
namespace VALVANIA.Revit.Share.Models
{
    internal interface IDictionaryForFamilyLoader : IDictionaryCommon, IDictionaryTransaction
    {
        string Msg_FamiliesAreInProject_LoadAgain { get; }
    }
}
