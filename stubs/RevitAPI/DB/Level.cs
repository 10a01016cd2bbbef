// Stand-in for Autodesk Revit's API: a level (a named elevation).
namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        /// <summary>
        /// Stand-in only, for building a model: a level at the elevation (feet).
        /// </summary>
        public Level(Document document, string name, double elevation) : base(document, BuiltInCategory.OST_Levels, name)
        {
            Elevation = elevation;
            document.AddAuthored(this);
        }

        public double Elevation { get; }

        /// <summary>
        /// A reference to the level's horizontal plane, for hosting work-plane-based instances.
        /// </summary>
        public Reference GetPlaneReference()
        {
            return new Reference(Id);
        }
    }
}
