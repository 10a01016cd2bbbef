// Stand-in for Autodesk Revit's API: an opening cut in a host element.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A hole through a roof, bounded by a closed loop.
    /// </summary>
    public class Opening : Element
    {
        internal Opening(FootPrintRoof host, List<(double X, double Y)> polygon) : base(host.Document, null, "Opening")
        {
            Host = host;
            Polygon = polygon;
        }

        public Element Host { get; }

        internal List<(double X, double Y)> Polygon { get; }

        internal override void OnDeleted()
        {
            if (Host.IsValidObject)
                ((FootPrintRoof)Host).RegenerateGrid();
        }
    }
}
