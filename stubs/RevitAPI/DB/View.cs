// Stand-in for Autodesk Revit's API: a view of the model.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The kinds of view the add-in tells apart.
    /// </summary>
    public enum ViewType
    {
        FloorPlan,
        CeilingPlan,
        EngineeringPlan,
        ThreeD,
    }

    public class View : Element
    {
        internal View(Document document, string name, ViewType viewType) : base(document, BuiltInCategory.OST_Views, name)
        {
            ViewType = viewType;
        }

        public ViewType ViewType { get; }
    }
}
