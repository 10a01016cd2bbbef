/*
 * Builds the WPF preview of a space plan on a panel: the room outline and its voids as polygons, a
 * frame grid of plan lines, and rack points where those lines cross. Every item shares one mapping
 * from model coordinates to pixels, taken from the space's bounding box in the current view. In
 * that mapping, the box's X extent is scaled to the main window width, X is measured from the box
 * minimum, and Y is flipped about the box maximum. Rack creation takes lines from CreateFrameLines
 * and records each rack on both of its lines, while the ReCreate methods rebuild existing lines
 * and points as new movable objects.
 */
using Autodesk.Revit.DB;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.RaisedFloor.Common.Models;
using VALVANIA.Revit.RaisedFloor.Frame.Models;
using VALVANIA.Revit.Share.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VALVANIA.Revit.RaisedFloor.Frame.Services
{
    internal class ViewPlanService
    {
        private FrameService _frameService;

        private View _currentView;
        private System.Windows.Controls.Panel _planeOnView;

        /// <summary>
        /// Both values are read once at construction, and the conversion value turns step and width
        /// inputs into model units by division.
        /// </summary>
        private double _unitsValueConvert = ElementService.FootUnitsConverterValue;
        private double _windowWidth = ViewService.MainWindowWidth;

        /// <summary>
        /// Alpha 100 of 255 makes the room fill and outline semi-transparent, while voids use
        /// opaque white so they paint over the room fill.
        /// </summary>
        private SolidColorBrush _fillColorRoomPreview = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 107, 179, 255));
        private SolidColorBrush _boundColorRoomPreview = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 52,51, 51));
        private SolidColorBrush _fillColorVoidRoomPreview = new SolidColorBrush(System.Windows.Media.Colors.White);
        public ViewPlanService(View currentView, System.Windows.Controls.Panel planeOnView, IDictionaryForBuildFrame dictionaryForBuildFrame) 
        {
            _currentView = currentView;
            _planeOnView = planeOnView;
            _frameService = new FrameService(currentView, dictionaryForBuildFrame);
        }
        /// <summary>
        /// Returns a polygon for the outer loop in the room colour, followed by a white polygon for
        /// each inner loop. All of them use the space's bounding box, so they line up with the
        /// frame lines.
        /// </summary>
        public List<Polygon> CreatePolygonBySpace(SpatialElement space)
        {
            var result = new List<Polygon>();
            var footPrints = FrameService.GetRoomCurves(space);

            var bb = space.get_BoundingBox(_currentView);

            // A single loop means there are no voids, so only the room polygon is returned.
            if(footPrints.Count() == 1)
            {
                var polygon = CreatePolygonByCurves(bb, footPrints.FirstOrDefault(), _fillColorRoomPreview);
                return new List<Polygon> { polygon };
            }

            var roomPolygon = CreatePolygonByCurves(bb, footPrints.FirstOrDefault(), _fillColorRoomPreview);
            result.Add(roomPolygon);

            for (int i = 1; i < footPrints.Count(); i++)
            {
                var polygon = CreatePolygonByCurves(bb, footPrints[i], _fillColorVoidRoomPreview);
                result.Add(polygon);
            }

            return result;
        }

        /// <summary>
        /// Scale is the window width over the box's X extent, so the room's width fills the window
        /// and its height follows at the same scale.
        /// </summary>
        private Polygon CreatePolygonByCurves(BoundingBoxXYZ boundingBox, List<Curve> curves, SolidColorBrush fillColorBrush)
        {
            var points = _frameService.GetXYZsFromCurves(curves);

            var minPoint = boundingBox.Min;
            var maxPoint = boundingBox.Max;

            var difference = maxPoint - minPoint;
            var scale = _windowWidth / difference.X;

            var offsetX = minPoint.X;
            var offsetY = maxPoint.Y;

            return new Polygon
            {
                Points = ConvertXYZsToSystemMedia(points, scale, offsetX, offsetY),
                Fill = fillColorBrush,
                Stroke = _boundColorRoomPreview,
                StrokeThickness = 4
            };
        }

        /// <summary>
        /// Vertical lines are placed every stepX from the box's minimum X and span its full height,
        /// and horizontal lines every stepY span its full width. The grid covers the bounding box,
        /// not only the room.
        /// </summary>
        public List<PlanLine> CreateFrameLines(SpatialElement space, double stepX, double stepY, bool isMovable = true, PlanItemType lineType = PlanItemType.Main)
        {
            stepX = stepX / _unitsValueConvert;
            stepY = stepY / _unitsValueConvert;

            var bb = space.get_BoundingBox(_currentView);
            var minPoint = bb.Min;
            var maxPoint = bb.Max;

            var difference = maxPoint - minPoint;
            var scale = _windowWidth / difference.X;

            var result = new List<PlanLine>();

            var maxX = difference.X;
            var maxY = difference.Y;

            // For example, an X extent of 20 and a step of 2.5 give i = 0..8, which is nine lines
            // at offsets 0, 2.5 ... 20; a remainder shorter than one step gets no line at the far
            // edge.
            for (int i = 0; i <= (int)(maxX / stepX); i++)
            {
                var xRef = minPoint.X + i * stepX;

                var x1 = xRef;
                var y1 = minPoint.Y;

                var x2 = xRef;
                var y2 = maxPoint.Y;

                var firstPoint = new XYZ(x1, y1, minPoint.Z);
                var secondPoint = new XYZ(x2, y2, minPoint.Z);

                var planLine = new PlanLine(minPoint, maxPoint, firstPoint, secondPoint, PlaneLineType.Vertical, lineType, _planeOnView, scale, _unitsValueConvert, isMovable);
                result.Add(planLine);
            }

            for (int i = 0; i <= (int)(maxY / stepY); i++)
            {
                var x1 = minPoint.X;
                var x2 = maxPoint.X;

                var yRef = minPoint.Y + i * stepY;

                var y1 = yRef;
                var y2 = yRef;

                var firstPoint = new XYZ(x1, y1, minPoint.Z);
                var secondPoint = new XYZ(x2, y2, minPoint.Z);

                var planLine = new PlanLine(minPoint, maxPoint, firstPoint, secondPoint, PlaneLineType.Horizontal, lineType, _planeOnView, scale, _unitsValueConvert, isMovable);
                result.Add(planLine);
            }

            return result;
        }

        /// <summary>
        /// Places racks where every xOffsetStep-th vertical line crosses every yOffsetStep-th
        /// horizontal line, counting from the given offsets.
        /// </summary>
        public List<PlanPoint> CreateFrameRacks(IEnumerable<PlanLine> planLines, BuildFrameFormat buildFormat, int xOffset = 0, int yOffset = 0, List<PlanPoint> existedPlanPoints = null)
        {
            var result = new List<PlanPoint>();

            var usedPoints = new List<XYZ>();

            var verticalPlanLines = planLines.Where(x => x.LineType == PlaneLineType.Vertical).ToList();
            var horizontalPlanLines = planLines.Where(x => x.LineType == PlaneLineType.Horizontal).ToList();

            // The build step is expressed as a whole multiple of the standard grid step,
            // truncated; for example, 1200 over 600 gives 2, so every second line is used.
            var xOffsetStep = (int)(buildFormat.X_step / FrameService.StandardFrameGrid.X_step);
            var yOffsetStep = (int)(buildFormat.Y_step / FrameService.StandardFrameGrid.Y_step);

            // An offset beyond the available lines falls back to 0.
            xOffset = xOffset < verticalPlanLines.Count() ? xOffset : 0;
            yOffset = yOffset < horizontalPlanLines.Count() ? yOffset : 0;

            for (int i = xOffset; i < verticalPlanLines.Count; i += xOffsetStep)
            {
                var verticalPlanLine = verticalPlanLines[i];
                for (int j = yOffset; j < horizontalPlanLines.Count; j += yOffsetStep)
                {
                    var horizontalPlanLine = horizontalPlanLines[j];

                    var cross = FrameService.GetIntersection(verticalPlanLine.GetLine(), horizontalPlanLine.GetLine());

                    if (cross == null)
                        continue;

                    // A crossing already placed is not added a second time.
                    if (usedPoints.Any(x => cross.IsEqual(x)))
                        continue;

                    // When existing points are given they act as a filter: only crossings matching
                    // one of them are kept, so a rebuild adds no new racks.
                    if (existedPlanPoints != null && !existedPlanPoints.Any(x => x.Point.IsEqual(cross)))
                        continue;

                    // The point takes its base points, panel, scale and conversion value from the
                    // vertical line, so it shares that line's screen mapping.
                    var planPoint = new PlanPoint(verticalPlanLine.BasePointMin, verticalPlanLine.BasePointMax, cross, verticalPlanLine.PlaneOnView, PlanItemType.Main, verticalPlanLine.Scale, verticalPlanLine.UnitsConvertValue, true);

                    result.Add(planPoint);

                    usedPoints.Add(cross);

                    // Registering the point on both lines links it to the pair of lines that
                    // produced it.
                    verticalPlanLine.Points.Add(planPoint);
                    horizontalPlanLine.Points.Add(planPoint);
                }
            }

            return result;
        }

        public List<PlanLine> ReCreateFrameLines(List<PlanLine> existedLines)
        {
            var result = new List<PlanLine>();

            foreach (var existedLine in existedLines)
            {
                // Geometry, type and scale come from the old line, but the panel and conversion
                // value are this service's own; every rebuilt line is movable.
                var planLine = new PlanLine(existedLine.BasePointMin, existedLine.BasePointMax, existedLine.StartPoint, existedLine.EndPoint, existedLine.LineType, existedLine.PlanType, _planeOnView, existedLine.Scale, _unitsValueConvert, true);

                result.Add(planLine);
            }

            return result;
        }

        public List<PlanPoint> ReCreateFrameRacks(List<PlanPoint> existedPoints)
        {
            var result = new List<PlanPoint>();

            foreach (var existedPoint in existedPoints)
            {
                // Unlike the lines, points keep their own panel and conversion value, and only
                // movability is forced to true.
                var planPoint = new PlanPoint(existedPoint.BasePointMin, existedPoint.BasePointMax, existedPoint.Point, existedPoint.PlaneOnView, existedPoint.PlanType, existedPoint.Scale, existedPoint.UnitsConvertValue, true);
                result.Add(planPoint);
            }

            return result;
        }

        /// <summary>
        /// Shifts each point by the box origin and then scales it, multiplying Y by -scale because
        /// screen Y grows downward. For example, with box Min (0,0), Max (20,10) and scale 40, the
        /// point (5,2) maps to (200, 320).
        /// </summary>
        public static PointCollection ConvertXYZsToSystemMedia(IEnumerable<XYZ> points, double scale, double offsetX, double offsetY)
        {
            var result = new PointCollection();

            foreach (var point in points)
            {
                var convertedPoint = new System.Windows.Point((point.X - offsetX) * scale, (point.Y - offsetY) * -scale);

                result.Add(convertedPoint);
            }

            return result;
        }

        /// <summary>
        /// Converts a real width to a pixel width by projecting two points half a width either side
        /// of pointRef and subtracting their screen X values. With a conversion value of 100, a
        /// real width of 50 is 0.5 model units, which at scale 40 gives 20 pixels, equal to
        /// realWidth / unitsConvertValue * scale.
        /// </summary>
        public static double GetWidthForLinePlane(double realWidth, double unitsConvertValue, XYZ pointRef, double scale, double offsetX, double offsetY)
        {
            var difference = realWidth / unitsConvertValue;

            var xMin = new XYZ(pointRef.X - difference / 2, pointRef.Y, pointRef.Z);
            var xMax = new XYZ(pointRef.X + difference / 2, pointRef.Y, pointRef.Z);

            var converted = ConvertXYZsToSystemMedia(new XYZ[] { xMin, xMax }, scale, offsetX, offsetY);
            return converted.Last().X - converted.First().X;
        }
    }
}
