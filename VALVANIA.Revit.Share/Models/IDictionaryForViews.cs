/*
 * Combines every dictionary interface into one contract and adds Message_GoToLevelPlan, so one
 * implementing object supplies all the texts.
 */
namespace VALVANIA.Revit.Share.Models
{
    internal interface IDictionaryForViews : IDictionaryForSpecification, IDictionaryForBuildFrame,
        IDictionaryCommon, IDictionaryTransaction, IDictionaryForPlaceElements,
        IDictionaryForCheckProject, IDictionaryForFamilyLoader
    {
        #region MessageBox
        string Message_GoToLevelPlan { get; }
        #endregion

    }
}
