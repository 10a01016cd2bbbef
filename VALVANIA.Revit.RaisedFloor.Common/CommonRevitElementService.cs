/*
 * Base for services bound to one Revit document, which subclasses reach through the protected
 * field.
 */
using Autodesk.Revit.DB;

namespace VALVANIA.Revit.RaisedFloor.Common
{
    internal abstract class CommonRevitElementService
    {
        protected Document _doc;

        public CommonRevitElementService(Document doc)
        {
            _doc = doc;
        }
    }
}
