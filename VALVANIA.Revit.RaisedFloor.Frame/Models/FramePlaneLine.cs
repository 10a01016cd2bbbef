using Autodesk.Revit.DB;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.RaisedFloor.Frame.Services;
using VALVANIA.Revit.Share.Services;
using System;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VALVANIA.Revit.RaisedFloor.Frame.Models
{
    /// <summary>
    /// A line of a built frame shown on the placement page as a thin band.
    /// </summary>
    internal class FramePlaneLine
    {
        /// <summary>
        /// Half the band width in pixels.
        /// </summary>
        private const double _halfWidth = 2;

        private bool _isSelected;

        public PlaneLineType Type { get; private set; }
        public Polygon PolygonView { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                PolygonView.Fill = GetBrush();
            }
        }

        /// <param name="min">Minimum of the frame's box the preview is mapped from.</param>
        /// <param name="max">Maximum of the frame's box the preview is mapped from.</param>
        /// <param name="curve">Line of the frame.</param>
        /// <param name="scale">Pixels per model unit.</param>
        public FramePlaneLine(XYZ min, XYZ max, Curve curve, double scale)
        {
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);

            if (curve.IsHorizontal())
            {
                Type = PlaneLineType.Horizontal;
            }
            // Within one degree of the Y axis, as IsHorizontal allows for the X axis.
            else if (Math.Abs(end.X - start.X) <= Math.Abs(end.Y - start.Y) * Math.Tan(Math.PI / 180))
            {
                Type = PlaneLineType.Vertical;
            }
            else
            {
                Type = PlaneLineType.Cross;
            }

            // The band is built in pixels: both ends are shifted by half its width along the unit
            // normal of the line on screen.
            var ends = ViewPlanService.ConvertXYZsToSystemMedia(new[] { start, end }, scale, min.X, max.Y);
            var along = ends[1] - ends[0];
            along.Normalize();
            var across = new System.Windows.Vector(-along.Y, along.X) * _halfWidth;

            PolygonView = new Polygon
            {
                Points = new PointCollection
                {
                    ends[0] + across,
                    ends[1] + across,
                    ends[1] - across,
                    ends[0] - across
                },
                Fill = GetBrush()
            };
        }

        private SolidColorBrush GetBrush()
        {
            return IsSelected ? CommonViewService.CommonOrangeColor : CommonViewService.CommonGrayColor;
        }
    }
}
