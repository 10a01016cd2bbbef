using Autodesk.Revit.DB;
using VALVANIA.Revit.RaisedFloor.Frame.Services;
using VALVANIA.Revit.Share.Services;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Panel = System.Windows.Controls.Panel;

namespace VALVANIA.Revit.RaisedFloor.Frame.Models
{
    /// <summary>
    /// A rack point of the plan preview: its model point and the square that shows it on the panel.
    /// </summary>
    internal class PlanPoint
    {
        /// <summary>
        /// Side of the drawn square in real units (millimetres), so the square grows with the scale.
        /// </summary>
        private const double _rackWidth = 150;

        private XYZ _point;
        private bool _isSelected;

        public XYZ BasePointMin { get; private set; }
        public XYZ BasePointMax { get; private set; }
        public Panel PlaneOnView { get; private set; }
        public PlanItemType PlanType { get; private set; }
        public double Scale { get; private set; }
        public double UnitsConvertValue { get; private set; }

        /// <summary>
        /// A short line as thick as it is long, so it shows as a square centred on the point.
        /// The panel is not touched: the owner adds and removes the view.
        /// </summary>
        public System.Windows.Shapes.Line PointView { get; private set; }

        /// <summary>
        /// Setting the point moves the square with it, as a dragged line does with its points.
        /// </summary>
        public XYZ Point
        {
            get { return _point; }
            set
            {
                _point = value;
                UpdatePointView();
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                PointView.Stroke = GetBrush();
            }
        }

        /// <param name="basePointMin">Minimum of the box the preview is mapped from.</param>
        /// <param name="basePointMax">Maximum of the box the preview is mapped from.</param>
        /// <param name="point">Model point of the rack.</param>
        /// <param name="planeOnView">Panel the view is drawn on.</param>
        /// <param name="planType">Plan type, which sets the colour.</param>
        /// <param name="scale">Pixels per model unit.</param>
        /// <param name="unitsConvertValue">Real units (millimetres) per model unit.</param>
        /// <param name="isSelectable">Whether a click on the square toggles the selection.</param>
        public PlanPoint(XYZ basePointMin, XYZ basePointMax, XYZ point, Panel planeOnView, PlanItemType planType, double scale, double unitsConvertValue, bool isSelectable)
        {
            BasePointMin = basePointMin;
            BasePointMax = basePointMax;
            PlaneOnView = planeOnView;
            PlanType = planType;
            Scale = scale;
            UnitsConvertValue = unitsConvertValue;

            PointView = new System.Windows.Shapes.Line();
            Point = point;
            PointView.Stroke = GetBrush();
            if (isSelectable)
            {
                PointView.MouseLeftButtonDown += PointView_MouseLeftButtonDown;
            }
        }

        private void PointView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsSelected = !IsSelected;
            e.Handled = true;
        }

        private void UpdatePointView()
        {
            var center = ViewPlanService.ConvertXYZsToSystemMedia(new[] { Point }, Scale, BasePointMin.X, BasePointMax.Y).First();
            var width = ViewPlanService.GetWidthForLinePlane(_rackWidth, UnitsConvertValue, Point, Scale, BasePointMin.X, BasePointMax.Y);

            PointView.X1 = center.X - width / 2;
            PointView.Y1 = center.Y;
            PointView.X2 = center.X + width / 2;
            PointView.Y2 = center.Y;
            PointView.StrokeThickness = width;
        }

        private SolidColorBrush GetBrush()
        {
            if (IsSelected)
            {
                return CommonViewService.CommonGreenColor;
            }
            return PlanType == PlanItemType.Main ? CommonViewService.CommonRedColor : CommonViewService.DarkRedColor;
        }
    }
}
