/*
 * Opens the specification window from Revit. It gets the current language, builds the view
 * dictionary for it, and creates a view model over the active UI document. That view model is
 * bound to the specification page, which is shown in a 900 by 600 window. Any exception on the way
 * is shown as a message and reported to Revit as failure.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VALVANIA.Revit.RaisedFloor.Specification.Models;
using VALVANIA.Revit.RaisedFloor.Specification.ViewModels;
using VALVANIA.Revit.RaisedFloor.Specification.Views;
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Services;
using System;
using System.Windows.Controls;

namespace VALVANIA.Revit.RaisedFloor.Specification.Commands
{
    /// <summary>
    /// Отображение окна и обработка ошибок
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class StartCommand : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // Created before the try block so that the catch handler can still use it to show the
            // error.
            var viewService = new CommonViewService();
            var uidoc = commandData.Application.ActiveUIDocument;
            try
            {
                var languageService = new LanguageService();
                var language = languageService.GetLanguage();
                var dict = languageService.GetDictionaryForViews(language);
                var viewModel = new SpecificationViewModel(uidoc, dict);
                var page = new SpecificationPage { DataContext = viewModel };
                var wnd = viewService.CreateWindow(page, 900, 600);
                viewService.ShowWnd(wnd);
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                viewService.ShowMessage(ex.Message);
                return Result.Failed;
            }
        }
    }
}
