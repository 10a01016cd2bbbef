using Autodesk.Revit.UI;
using VALVANIA.Revit.RaisedFloor.Commands;
using VALVANIA.Revit.RaisedFloor.FamilyLoader.Commands;
using VALVANIA.Revit.RaisedFloor.Frame.Commands;
using VALVANIA.Revit.RaisedFloor.Specification.Commands;
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Services;
using System.IO;

namespace VALVANIA.Revit.RaisedFloor
{
    /// <summary>
    /// The add-in Revit loads: makes the tab with its two panels of buttons, worded in the language
    /// LanguageService gives.
    /// </summary>
    public class App : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            var languageService = new LanguageService();
            var dictionary = languageService.GetDictionaryForViews(languageService.GetLanguage());
            // Every part's assembly sits in this assembly's folder.
            var folder = Path.GetDirectoryName(typeof(App).Assembly.Location);

            application.CreateRibbonTab(ProjectsConstNames.TabName);

            var mainPanel = application.CreateRibbonPanel(ProjectsConstNames.TabName, dictionary.MainPanelName);
            AddButton(mainPanel, dictionary.MainBtnName, dictionary.MainBtnText, null, folder, ProjectsConstNames.Main, typeof(CheckTemplateCommand).FullName);
            AddButton(mainPanel, dictionary.FamilyLoaderBtnName, dictionary.FamilyLoaderBtnText, null, folder, ProjectsConstNames.FamilyLoader, typeof(FamilyLoaderCommand).FullName);
            AddButton(mainPanel, dictionary.SetLanguageBtnName, dictionary.SetLanguageBtnText, null, folder, ProjectsConstNames.Main, typeof(SetLanguageCommand).FullName);
            AddButton(mainPanel, dictionary.ManualBtnName, dictionary.ManualBtnText, null, folder, ProjectsConstNames.Main, typeof(ManualCommand).FullName);

            var framePanel = application.CreateRibbonPanel(ProjectsConstNames.TabName, dictionary.FramePanelName);
            AddButton(framePanel, dictionary.FrameGridBtnName, dictionary.FrameGridBtnText, dictionary.FrameGridBtnLongDescription, folder, ProjectsConstNames.Frame, typeof(BuildFrameCommand).FullName);
            AddButton(framePanel, dictionary.PlaceElementsBtnName, dictionary.PlaceElementsBtnText, dictionary.PlaceElementsBtnLongDescription, folder, ProjectsConstNames.Frame, typeof(PlaceElementsCommand).FullName);
            AddButton(framePanel, dictionary.SpecificationBtnName, dictionary.SpecificationBtnText, null, folder, ProjectsConstNames.Specification, typeof(StartCommand).FullName);

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        private static void AddButton(RibbonPanel panel, string name, string text, string longDescription, string folder, string assemblyName, string className)
        {
            var buttonData = new PushButtonData(name, text, Path.Combine(folder, assemblyName + ".dll"), className);
            if (longDescription != null)
                buttonData.LongDescription = longDescription;
            panel.AddItem(buttonData);
        }
    }
}
