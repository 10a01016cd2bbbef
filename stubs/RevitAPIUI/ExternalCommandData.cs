// Stand-in for Autodesk Revit's API: what a command is given when it runs.
using System;

namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
        /// <summary>
        /// Stand-in only: the data for a command run in the application.
        /// </summary>
        public ExternalCommandData(UIApplication application)
        {
            Application = application ?? throw new ArgumentNullException(nameof(application));
        }

        public UIApplication Application { get; }
    }
}
