using Autodesk.Revit.DB;
using VALVANIA.Revit.RaisedFloor.Frame.Services;
using VALVANIA.Revit.Share.Services;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using Panel = System.Windows.Controls.Panel;

namespace VALVANIA.Revit.RaisedFloor.Frame.Models
{
    /// <summary>
    /// A grid line of the plan preview: its model end points, the rack points on it and the line
    /// that shows it on the panel.
    /// </summary>
    internal class PlanLine
    {
        private const double _lineThickness = 3;

        private bool _isMovable;
        private bool _isSelected;
        private bool _isMoved;
        private System.Windows.Point _lastPosition;

        public XYZ StartPoint { get; private set; }
        public XYZ EndPoint { get; private set; }
        public PlaneLineType LineType { get; private set; }
        public PlanItemType PlanType { get; private set; }
        public XYZ BasePointMin { get; private set; }
        public XYZ BasePointMax { get; private set; }
        public Panel PlaneOnView { get; private set; }
        public double Scale { get; private set; }
        public double UnitsConvertValue { get; private set; }

        /// <summary>
        /// Rack points that lie on the line; they move with it when it is dragged.
        /// </summary>
        public List<PlanPoint> Points { get; set; } = new List<PlanPoint>();

        /// <summary>
        /// The line on the panel. The panel is not touched: the owner adds and removes the view.
        /// </summary>
        public System.Windows.Shapes.Line LineView { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                LineView.Stroke = GetBrush();
            }
        }

        /// <param name="basePointMin">Minimum of the box the preview is mapped from.</param>
        /// <param name="basePointMax">Maximum of the box the preview is mapped from.</param>
        /// <param name="startPoint">Model start point.</param>
        /// <param name="endPoint">Model end point.</param>
        /// <param name="lineType">Direction of the line.</param>
        /// <param name="planType">Plan type, which sets the colour.</param>
        /// <param name="planeOnView">Panel the view is drawn on.</param>
        /// <param name="scale">Pixels per model unit.</param>
        /// <param name="unitsConvertValue">Real units (millimetres) per model unit.</param>
        /// <param name="isMovable">Whether the line can be dragged across its direction.</param>
        public PlanLine(XYZ basePointMin, XYZ basePointMax, XYZ startPoint, XYZ endPoint, PlaneLineType lineType, PlanItemType planType, Panel planeOnView, double scale, double unitsConvertValue, bool isMovable)
        {
            BasePointMin = basePointMin;
            BasePointMax = basePointMax;
            StartPoint = startPoint;
            EndPoint = endPoint;
            LineType = lineType;
            PlanType = planType;
            PlaneOnView = planeOnView;
            Scale = scale;
            UnitsConvertValue = unitsConvertValue;
            _isMovable = isMovable;

            LineView = new System.Windows.Shapes.Line
            {
                StrokeThickness = _lineThickness,
                Stroke = GetBrush()
            };
            UpdateLineView();
            LineView.MouseLeftButtonDown += LineView_MouseLeftButtonDown;
        }

        public Line GetLine()
        {
            return Line.CreateBound(StartPoint, EndPoint);
        }

        /// <summary>
        /// A new line with this one's settings between the given points; its Points list starts
        /// empty. The plan type is kept unless one is given.
        /// </summary>
        public PlanLine CreateLineBaseOnThis(XYZ startPoint, XYZ endPoint, PlanItemType? planType = null)
        {
            return new PlanLine(BasePointMin, BasePointMax, startPoint, endPoint, LineType, planType ?? PlanType, PlaneOnView, Scale, UnitsConvertValue, _isMovable);
        }

        /// <summary>
        /// A fixed line toggles its selection at once; a movable one follows the mouse on the panel
        /// until the button is released, and toggles its selection only if it was not moved.
        /// </summary>
        private void LineView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            if (!_isMovable)
            {
                IsSelected = !IsSelected;
                return;
            }
            _isMoved = false;
            _lastPosition = e.GetPosition(PlaneOnView);
            PlaneOnView.MouseMove += PlaneOnView_MouseMove;
            PlaneOnView.MouseLeftButtonUp += PlaneOnView_MouseLeftButtonUp;
            PlaneOnView.CaptureMouse();
        }

        private void PlaneOnView_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                EndDrag();
                return;
            }
            var position = e.GetPosition(PlaneOnView);
            var shift = position - _lastPosition;

            // Unit normal of the line in model units; screen Y points down, so the pixel shift
            // along Y changes sign. Only the shift across the line moves it.
            var dx = EndPoint.X - StartPoint.X;
            var dy = EndPoint.Y - StartPoint.Y;
            var length = Math.Sqrt(dx * dx + dy * dy);
            var normalX = -dy / length;
            var normalY = dx / length;
            var distance = (shift.X * normalX - shift.Y * normalY) / Scale;
            _lastPosition = position;
            if (distance == 0)
            {
                return;
            }

            _isMoved = true;
            var translation = new XYZ(normalX * distance, normalY * distance, 0);
            StartPoint = StartPoint + translation;
            EndPoint = EndPoint + translation;
            UpdateLineView();
            foreach (var planPoint in Points)
            {
                planPoint.Point = planPoint.Point + translation;
            }
        }

        private void PlaneOnView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            EndDrag();
            if (!_isMoved)
            {
                IsSelected = !IsSelected;
            }
        }

        private void EndDrag()
        {
            PlaneOnView.MouseMove -= PlaneOnView_MouseMove;
            PlaneOnView.MouseLeftButtonUp -= PlaneOnView_MouseLeftButtonUp;
            PlaneOnView.ReleaseMouseCapture();
        }

        private void UpdateLineView()
        {
            var points = ViewPlanService.ConvertXYZsToSystemMedia(new[] { StartPoint, EndPoint }, Scale, BasePointMin.X, BasePointMax.Y);
            LineView.X1 = points[0].X;
            LineView.Y1 = points[0].Y;
            LineView.X2 = points[1].X;
            LineView.Y2 = points[1].Y;
        }

        private SolidColorBrush GetBrush()
        {
            if (IsSelected)
            {
                return CommonViewService.CommonOrangeColor;
            }
            return PlanType == PlanItemType.Main ? CommonViewService.CommonGrayColor : CommonViewService.CoolGrayColor;
        }
    }
}
