/*
 * Revit selection filter that lets the user pick whole assembly instances and nothing else.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VALVANIA.Revit.RaisedFloor.Common.Models.Filters
{
    /// <summary>
    /// Фильтр для выбора групп
    /// </summary>
    internal class AssemblyInstanceSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is AssemblyInstance)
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
