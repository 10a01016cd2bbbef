/*
 * Declares the text set shared by every dictionary interface except IDictionaryForSpecification:
 * two panel names, a short Name and a longer Text for each button, long descriptions for the
 * frame-grid and place-elements buttons, and generic words such as done, start, yes and no.
 * Because it inherits IDictionaryTransaction, every implementer also supplies the Tr_ strings.
 */
namespace VALVANIA.Revit.Share.Models
{
    internal interface IDictionaryCommon : IDictionaryTransaction
    {
        string Controls { get; }
        string Horizontal { get; }
        string Vertical { get; }
        string MainPanelName { get; }
        string FramePanelName { get; }
        string MainBtnName { get; }
        string MainBtnText { get; }
        string FamilyLoaderBtnName { get; }
        string FamilyLoaderBtnText { get; }
        string SetLanguageBtnName { get; }
        string SetLanguageBtnText { get; }
        string SpecificationBtnName { get; }
        string SpecificationBtnText { get; }
        string ManualBtnName { get; }
        string ManualBtnText { get; }
        string FrameGridBtnName { get; }
        string FrameGridBtnText { get; }
        string FrameGridBtnLongDescription { get; }
        string PlaceElementsBtnName { get; }
        string PlaceElementsBtnText { get; }
        string PlaceElementsBtnLongDescription { get; }



        string View_From { get; }
        string View_Done { get; }
        string Btn_Start { get; }
        /// <summary>
        /// Btn_OK and Btn_NO form a yes/no pair; RusDictionary returns the Russian words for yes
        /// and no here, not "OK".
        /// </summary>
        string Btn_OK { get; }
        string Btn_NO { get; }
    }
}
