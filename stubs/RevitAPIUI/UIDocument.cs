// Stand-in for Autodesk Revit's API: an open document as the user sees it.
using Autodesk.Revit.DB;
using System;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        /// <summary>
        /// Stand-in only: the document open for the user, with an empty selection.
        /// </summary>
        public UIDocument(Document document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
            Selection = new Autodesk.Revit.UI.Selection.Selection(this);
        }

        public Document Document { get; }

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }

        public Autodesk.Revit.UI.Selection.Selection Selection { get; }
    }
}
