// Stand-in for Autodesk Revit's API: an element category.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A category of elements; one object per built-in category and document.
    /// </summary>
    public class Category
    {
        internal Category(BuiltInCategory builtInCategory)
        {
            BuiltInCategory = builtInCategory;
            Id = new ElementId((int)builtInCategory);
            Name = GetName(builtInCategory);
        }

        public ElementId Id { get; }

        public string Name { get; }

        public BuiltInCategory BuiltInCategory { get; }

        private static string GetName(BuiltInCategory category)
        {
            // These are fixed English names; Revit's Category.Name follows the language of the
            // running session.
            switch (category)
            {
                case BuiltInCategory.OST_GenericModel: return "Generic Models";
                case BuiltInCategory.OST_Levels: return "Levels";
                case BuiltInCategory.OST_Views: return "Views";
                case BuiltInCategory.OST_Assemblies: return "Assemblies";
                case BuiltInCategory.OST_Rooms: return "Rooms";
                case BuiltInCategory.OST_MEPSpaces: return "Spaces";
                case BuiltInCategory.OST_Floors: return "Floors";
                case BuiltInCategory.OST_Roofs: return "Roofs";
                case BuiltInCategory.OST_CurtainWallPanels: return "Curtain Panels";
                case BuiltInCategory.OST_Lines: return "Lines";
                case BuiltInCategory.OST_Dimensions: return "Dimensions";
                default: return category.ToString();
            }
        }
    }
}
