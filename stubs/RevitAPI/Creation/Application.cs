// Stand-in for Autodesk Revit's API: the creation methods of the application.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    /// <summary>
    /// Makes geometry helpers that belong to no document.
    /// </summary>
    public class Application
    {
        internal Application()
        {
        }

        public CurveArray NewCurveArray()
        {
            return new CurveArray();
        }

        public Options NewGeometryOptions()
        {
            return new Options();
        }
    }
}
