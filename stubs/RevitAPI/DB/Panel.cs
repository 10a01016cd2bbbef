// Stand-in for Autodesk Revit's API: a curtain panel filling one cell of a curtain grid.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A panel of a glazed roof; its computed area is the cell's area within the roof.
    /// </summary>
    public class Panel : Element
    {
        private readonly ElementId _levelId;

        internal Panel(PanelType panelType, ElementId levelId, double area)
            : base(panelType.Document, BuiltInCategory.OST_CurtainWallPanels, null)
        {
            PanelType = panelType;
            _levelId = levelId;
            AddBuiltInParameter(BuiltInParameter.HOST_AREA_COMPUTED, "Area", StorageType.Double, area, true);
        }

        public PanelType PanelType { get; }

        public override ElementId LevelId => _levelId;

        internal override string NameCore => PanelType.Name;

        internal override bool IsNameFromType => true;

        public override ElementId GetTypeId()
        {
            return PanelType.Id;
        }
    }
}
