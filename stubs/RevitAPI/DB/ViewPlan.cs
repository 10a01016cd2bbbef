// Stand-in for Autodesk Revit's API: a view associated with a level.
using System;

namespace Autodesk.Revit.DB
{
    public class ViewPlan : View
    {
        /// <summary>
        /// Stand-in only, for building a model: a view of the level named after it. The document's
        /// first view becomes its active view.
        /// </summary>
        public ViewPlan(Level level, ViewType viewType)
            : base((level ?? throw new ArgumentNullException(nameof(level))).Document, level.Name, viewType)
        {
            Document.AddAuthored(this);
        }
    }
}
