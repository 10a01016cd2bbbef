// Stand-in for Autodesk Revit's API: a type of curtain panel.
namespace Autodesk.Revit.DB
{
    public class PanelType : ElementType
    {
        /// <summary>
        /// Stand-in only, for building a model: a system panel type of the thickness (feet).
        /// </summary>
        public PanelType(Document document, string name, double thickness)
            : base(document, BuiltInCategory.OST_CurtainWallPanels, name)
        {
            AddBuiltInParameter(BuiltInParameter.CURTAIN_WALL_SYSPANEL_THICKNESS, "Thickness", StorageType.Double, thickness);
            document.AddAuthored(this);
        }

        public override string FamilyName => "System Panel";
    }
}
