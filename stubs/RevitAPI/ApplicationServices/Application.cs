// Stand-in for Autodesk Revit's API: the running application.
namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        internal Application()
        {
            Create = new Autodesk.Revit.Creation.Application();
        }

        public Autodesk.Revit.Creation.Application Create { get; }
    }
}
