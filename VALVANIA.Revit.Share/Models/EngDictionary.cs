/*
 * Supplies the English interface text as fixed string properties, with one object serving eight
 * dictionary interfaces: views, specification, frame building, common and transaction names,
 * element placement, project checks and the family loader. LanguageService.GetDictionaryForViews
 * returns a new instance of it when asked for LanguageType.ENG, and a RusDictionary for any other
 * language. Every member is an expression-bodied property returning a constant literal. The class
 * therefore holds no state and needs no setup, and any two instances give identical strings.
 */
namespace VALVANIA.Revit.Share.Models
{
    /// <summary>
    /// Because this one class implements all eight interfaces, the IDictionaryForViews handed out
    /// for English can be cast to any of the other seven. The regions below group the members under
    /// the name of one interface each.
    /// </summary>
    internal class EngDictionary : IDictionaryForViews, 
                                    IDictionaryForSpecification, 
                                    IDictionaryForBuildFrame,
                                    IDictionaryCommon,
                                    IDictionaryTransaction,
                                    IDictionaryForPlaceElements,
                                    IDictionaryForCheckProject,
                                    IDictionaryForFamilyLoader
    {
        #region IDictionaryForSpecification

        /// <summary>
        /// Specification captions: table names, column headings, and the texts of the update, Excel
        /// export and preview controls, each kept as a single-line literal.
        /// </summary>
        public string CommonTable => "Common table";
        public string DetailedTable => "Detailed";
        public string Number => "Number";
        public string VendorCode => "VendorCode";
        public string Name => "Name";
        public string Units => "Units";
        public string Mass => "Mass";
        public string Notes => "Notes";
        public string Count => "Count";
        public string Symbol => "Symbol";
        public string Reserve => "Reserve";
        public string Btn_Update => "Update";
        public string Btn_Excel => "Download specification to Excel";
        public string Preview => "Preview";

        #endregion

        #region IDictionaryForBuildFrame

        /// <summary>
        /// Frame-building captions: the View_ entries label fields such as heights, offsets, level,
        /// slab and element types, and the Btn_ entries label actions.
        /// </summary>
        public string BuildType => "Build type";
        public string Btn_Build => "Build";
        public string Btn_SeparateAndClear => "Separate + Clear";
        public string Btn_DeleteElement => "Delete element";
        public string Btn_AddLine => "Add line";
        public string Btn_AddPoint => "Add point";
        public string View_Height => "Raised floor height";
        public string View_PlaceFace => "Face for placement";
        public string View_Offset => "Offset from face";
        public string View_Move => "Place in project";
        public string View_XOffset => "Offset by X";
        public string View_YOffset => "Offset by Y";
        public string View_Level => "Level";
        public string View_Slab => "Slab";
        public string View_Floor => "Floor";
        public string View_BeamDirection => "Beam direction";
        public string View_RackType => "Rack type";
        public string View_BeamType => "Beam type";
        public string View_FloorType => "Raised floor type";
        public string View_MainBeamDirection => "Main beam direction";
        public string View_Material => "Material";
        public string Btn_SelectFrame => "Select frame";
        public string Btn_Create => "Create";
        /// <summary>
        /// Worded as a finished statement rather than a label, unlike the View_ captions around it.
        /// </summary>
        public string View_FamiliesInProject => "Families have loaded to project";

        #endregion

        #region IDictionaryCommon

        /// <summary>
        /// The Tr_ members are split across three regions: these three under IDictionaryCommon,
        /// eight under IDictionaryTransaction and four check names under
        /// IDictionaryForCheckProject.
        /// </summary>
        public string Tr_CreateElements => "Create elements";
        public string Tr_CreateAssembly => "Create assembly";
        public string Tr_CreateGrid => "Create grid";

        #endregion

        #region IDictionaryTransaction

        public string Tr_LoadFamily => "Loading families";
        public string Tr_SetFrameName => "Set frame name";
        public string Tr_CreateFrame => "Create frame";
        public string Tr_CreateFrameAssembly => "Create frame assembly";
        public string Tr_Dimensions => "Dimensions";
        public string Tr_CreateFloor => "Create floor";
        public string Tr_CreateVoids => "Create voids";
        public string Tr_CreatePanels => "Create panels";

        #endregion


        #region IDictionaryForCheckProject

        /// <summary>
        /// For each of the four checks (frame families, beams, racks and panel types) there is a
        /// View_ caption here and a Tr_ name below.
        /// </summary>
        public string View_FrameFamiliesChecking => "Frame families checking";
        public string View_BeamsFamiliesChecking => "Beams families checking";
        public string View_RacksFamiliesChecking => "Racks families checking";
        public string View_PanelTypesChecking => "Panel types checking";
        /// <summary>
        /// Phrased as a yes/no question, which fits CommonViewService.AskMessage, with Btn_OK and
        /// Btn_NO available as its button texts.
        /// </summary>
        public string Msg_FamiliesAreInProject_LoadAgain => "The families are already loaded. Upload again?";
        public string Tr_CheckFrame => "Check frame";
        public string Tr_CheckBeams => "Check beams";
        public string Tr_CheckRacks => "Check racks";
        public string Tr_CheckPanels => "Check panel types";

        #endregion

        #region IDictionaryForPlaceElements

        public string Controls => "Controls";
        public string Horizontal => "Horizontal";
        public string Vertical => "Vertical";
        public string Message_GoToLevelPlan => "Go to level plan";
        public string View_BuildRacks => "Built racks";
        public string View_BuildBeams => "Built beams";
        /// <summary>
        /// Lower-case, unlike the other captions, so it reads as a word inside a longer phrase
        /// rather than as a label on its own.
        /// </summary>
        public string View_From => "from";
        public string View_Done => "Done";

        #endregion

        #region IDictionaryForViews

        /// <summary>
        /// Pairs of ...BtnName and ...BtnText follow, giving each button a short name and a longer
        /// text. For Manual both strings are the same word.
        /// </summary>
        public string MainPanelName => "Rules and settings";
        public string FramePanelName => "Frame";
        public string MainBtnName => "Checking";
        public string MainBtnText => "Check template";

        public string FamilyLoaderBtnName => "Families";
        public string FamilyLoaderBtnText => "Families loader";

        public string SetLanguageBtnName => "Language";
        public string SetLanguageBtnText => "UI language selection";

        public string SpecificationBtnName => "Specification";
        public string SpecificationBtnText => "Set specification";

        public string ManualBtnName => "Manual";
        public string ManualBtnText => "Manual";

        public string FrameGridBtnName => "FrameGrid";
        public string FrameGridBtnText => "To select, you must specify a room";
        /// <summary>
        /// The adjacent literals are joined at compile time into one constant, and the four
        /// embedded \n escapes split it into five lines of help text.
        /// </summary>
        public string FrameGridBtnLongDescription => "When you press the button, the room selection command is called.\n" +
                "After selection, a modal window appears with a room layout and tools for creating a preliminary sketch.\n" +
                "The tools include: rack layout, removal of unnecessary elements, placing a rack on a preview, choosing a rack binding, transferring a preview to a project.\n" +
                "After transferring, the preview window closes and an assembly is created from simple 3D elements for subsequent placement of raised floor elements. The assembly is automatically highlighted in the project so that assembly editing can be invoked using standard Revit tools.\n" +
                "At this stage, you can make adjustments to the raised floor frame construction scheme.";

        public string PlaceElementsBtnName => "FrameBuilder";
        public string PlaceElementsBtnText => "To select, you need to create a FrameGrid";
        /// <summary>
        /// Built the same way as the text above but with four lines; the \" escapes put quotation
        /// marks around the grid frame name inside the text.
        /// </summary>
        public string PlaceElementsBtnLongDescription => "When you click on the button, a window divided into 3 parts appears. The window does not block the main Revit interface.\n" +
                "On the left side there is a button for calling the command for selecting the built instance of \"grid frame\".\n" +
                "After selecting the mesh above the button, the layout of the beams is displayed, taking into account the selected configuration in the right part of the window.\n" +
                "An image of the selected rack type appears in the middle section.";

        public string Btn_Start => "Start";
        public string Btn_OK => "Ok";
        public string Btn_NO => "No";
        public string View_AlreadyBuild => "Already built";
        public string View_CheckRack_and_Beam_type => "Check rack and beam types";
        /// <summary>
        /// Status messages: View_HeightIsTooSmall and the two ...IsNull texts state a condition and
        /// leave the reaction to the caller.
        /// </summary>
        public string View_ThereAreNotAnyAssembliesInView => "There are not any frame assembly in view";
        public string View_LineSymbolIsNull => "Line symbol is null";
        public string View_PointSymbolIsNull => "Point symbol is null";
        public string View_HeightIsTooSmall => "Height is too small";


        #endregion
    }
}
