// Stand-in for Autodesk Revit's API: a roof type.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A roof type; one with a panel type is a glazing type, whose roofs carry a curtain grid.
    /// </summary>
    public class RoofType : ElementType
    {
        private readonly string _familyName;

        /// <summary>
        /// Stand-in only, for building a model: a roof type of the system family named
        /// familyName, glazed with the panel type when one is given.
        /// </summary>
        public RoofType(Document document, string name, string familyName, PanelType panelType = null)
            : base(document, BuiltInCategory.OST_Roofs, name)
        {
            _familyName = familyName;
            PanelType = panelType;
            document.AddAuthored(this);
        }

        public override string FamilyName => _familyName;

        internal PanelType PanelType { get; }
    }
}
