using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VALVANIA.Revit.RaisedFloor.Frame.ViewModels;
using VALVANIA.Revit.RaisedFloor.Frame.Views;
using VALVANIA.Revit.Share.Services;
using System;

namespace VALVANIA.Revit.RaisedFloor.Frame.Commands
{
    /// <summary>
    /// Command for the "FrameBuilder" button: opens the window that places racks, beams and the
    /// floor on a built frame grid.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class PlaceElementsCommand : IExternalCommand
    {
        /// <summary>
        /// Shows the window without blocking Revit; the build itself runs later through the
        /// handler's external event.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var viewService = new CommonViewService();
            var languageService = new LanguageService();
            var dictionary = languageService.GetDictionaryForViews(languageService.GetLanguage());

            try
            {
                var handler = new PlaceElementsHandler();
                handler.Initialize();

                var page = new PlaceElementsPage();
                var viewModel = new PlaceElementsViewModel(commandData.Application.ActiveUIDocument, handler, dictionary);
                page.DataContext = viewModel;

                var window = viewService.CreateWindow(page, 1100, 700);
                viewModel.SetWindow(window, page);
                window.Show();

                return Result.Succeeded;
            }
            catch (Exception e)
            {
                viewService.ShowMessage(e.Message);
                return Result.Failed;
            }
        }
    }
}
