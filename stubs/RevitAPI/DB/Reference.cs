// Stand-in for Autodesk Revit's API: a reference to an element (or a part of its geometry).
using System;

namespace Autodesk.Revit.DB
{
    public class Reference
    {
        public Reference(Element element)
        {
            ElementId = (element ?? throw new ArgumentNullException(nameof(element))).Id;
        }

        internal Reference(ElementId elementId)
        {
            ElementId = elementId;
        }

        public ElementId ElementId { get; }
    }
}
