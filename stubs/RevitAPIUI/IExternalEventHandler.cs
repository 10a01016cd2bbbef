// Stand-in for Autodesk Revit's API: work run when an external event is raised.
namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);

        string GetName();
    }
}
