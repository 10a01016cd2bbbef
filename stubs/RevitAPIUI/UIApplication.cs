// Stand-in for Autodesk Revit's API: the running application as the user sees it.
using System;

namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        /// <summary>
        /// Stand-in only: the application with the document open.
        /// </summary>
        public UIApplication(UIDocument activeUIDocument)
        {
            ActiveUIDocument = activeUIDocument ?? throw new ArgumentNullException(nameof(activeUIDocument));
            LastCreated = this;
        }

        /// <summary>
        /// The application made last, which external events run in.
        /// </summary>
        internal static UIApplication LastCreated { get; private set; }

        public UIDocument ActiveUIDocument { get; }
    }
}
