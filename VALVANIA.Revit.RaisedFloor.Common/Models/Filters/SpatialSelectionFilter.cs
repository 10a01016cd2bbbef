/*
 * Revit selection filter that lets the user pick spatial elements, such as rooms, spaces or areas,
 * and no other element.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VALVANIA.Revit.RaisedFloor.Common.Models.Filters
{
    /// <summary>
    /// Фильтр для выбора комнат
    /// </summary>
    internal class SpatialSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is SpatialElement)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returning false blocks picking of faces, edges and other sub-element references.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
