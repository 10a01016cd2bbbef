// Stand-in for Autodesk Revit's API: what to compute when asking an element for its geometry.
namespace Autodesk.Revit.DB
{
    public class Options
    {
        /// <summary>
        /// Whether curves of the geometry carry references to their element.
        /// </summary>
        public bool ComputeReferences { get; set; }

        public View View { get; set; }
    }
}
