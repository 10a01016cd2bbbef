// Stand-in for Autodesk Revit's API: the user's selection and picking.
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// The selected elements, and picks the user makes, queued beforehand with QueuePick.
    /// </summary>
    public class Selection
    {
        private readonly UIDocument _uiDocument;
        private readonly Queue<ElementId> _picks = new Queue<ElementId>();
        private List<ElementId> _selected = new List<ElementId>();

        internal Selection(UIDocument uiDocument)
        {
            _uiDocument = uiDocument;
        }

        /// <summary>
        /// Stand-in only: the element the user will pick next.
        /// </summary>
        public void QueuePick(ElementId elementId)
        {
            _picks.Enqueue(elementId ?? throw new ArgumentNullException(nameof(elementId)));
        }

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter)
        {
            return PickObject(objectType, selectionFilter, null);
        }

        /// <summary>
        /// The next queued pick when it exists and the filter allows it; otherwise the user gave
        /// up, and OperationCanceledException is thrown as for Esc.
        /// </summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            if (_picks.Count == 0)
                throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user cancelled the pick.");
            var element = _uiDocument.Document.GetElement(_picks.Dequeue());
            if (element == null || (selectionFilter != null && !selectionFilter.AllowElement(element)))
                throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user cancelled the pick.");
            return new Reference(element);
        }

        public ICollection<ElementId> GetElementIds()
        {
            return _selected.ToList();
        }

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            if (elementIds == null)
                throw new ArgumentNullException(nameof(elementIds));
            _selected = elementIds.ToList();
        }
    }
}
