/*
 * Starts the frame tool. It loads the required families, checks that the active view is a plan,
 * and lets the user pick a spatial element. It then opens a modal 1100 by 700 window whose view
 * model receives the UI document, the picked element, the view and the localised dictionary.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using VALVANIA.Revit.RaisedFloor.Common.Models.Filters;
using VALVANIA.Revit.RaisedFloor.Frame.ViewModels;
using VALVANIA.Revit.RaisedFloor.Frame.Views;
using VALVANIA.Revit.RaisedFloor.FamilyLoader.Services;
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VALVANIA.Revit.RaisedFloor.Frame.Commands
{
    /// <summary>
    /// Команда для запуска работы с каркасом.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class BuildFrameCommand : IExternalCommand
    {
        /// <summary>
        /// Метод выполнения.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            CommonViewService viewService = new CommonViewService();
            var uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            View activeView = doc.ActiveView;

            // Смена языка.
            LanguageService languageService = new LanguageService();
            // One dictionary, chosen by the current language, feeds both the family loader and the
            // window, so all messages use the same language.
            var language = languageService.GetLanguage();
            var dictionary = languageService.GetDictionaryForViews(language);

            var familyLoadService = new FamilyLoadService(doc, dictionary);
            // The families are loaded before the view check, so they are loaded even when the
            // command then stops on an unsuitable view.
            familyLoadService.CheckProjectAndLoadIfNecessary(false);

            var validViewTypes = new List<ViewType>()
                {ViewType.FloorPlan, ViewType.CeilingPlan,
                ViewType.EngineeringPlan, ViewType.CeilingPlan};
            // For any view type outside this list, the user gets a message and the command still
            // returns Succeeded, so Revit reports no error.
            if (!validViewTypes.Contains(activeView.ViewType))
            {
                viewService.ShowMessage(dictionary.Message_GoToLevelPlan);
                return Result.Succeeded;
            }
            var filter = new SpatialSelectionFilter();
            ElementId platformId = null;
            try
            {
                // PickObject throws when the user cancels the pick, for example with Esc. The
                // empty catch swallows that and leaves platformId null.
                platformId = uiDoc.Selection.
                    PickObject(ObjectType.Element, filter).ElementId;
            }
            catch
            {
            }
            if (platformId == null)
            {
                // A cancelled pick ends the command quietly, with nothing built.
                return Result.Succeeded;
            }
            try
            {
                var space = doc.GetElement(platformId) as SpatialElement;

                var frameView = new BuildFramePage();
                frameView.DataContext = new BuildFrameViewModel(
                    uiDoc, space, activeView, frameView.ViewPlane, dictionary);

                var w = viewService.CreateWindow(frameView, 1100, 700);
                // ShowDialog blocks until the window closes, so Succeeded is returned only after
                // the user has finished with the frame window.
                w.ShowDialog();

                return Result.Succeeded;
            }
            catch (Exception e)
            {
                // Any exception from building the view model or running the window is shown to the
                // user, and the command reports Failed.
                viewService.ShowMessage(e.Message);
                return Result.Failed;
            }
        }
    }
}
