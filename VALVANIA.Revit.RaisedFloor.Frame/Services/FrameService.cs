/*
 * Builds a raised-floor frame inside a Revit room or space. Plan lines are split where they cross
 * the space boundary, and pieces and rack points that fall outside the space are dropped. The
 * survivors are placed as line-based and point-based family instances. SeparateLinesBySpace feeds
 * RemoveUnnecessaryLines, because only pieces that no longer cross the boundary can be judged
 * inside or outside by their midpoint alone. CreateFrame places the instances, groups them into an
 * assembly, renames the assembly type and dimensions horizontals against verticals, each step in
 * its own transaction. The floor helpers find the floors on the space's level lying under its
 * boundary and pick the slab and top floor among them.
 */
#nullable disable
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.RaisedFloor.Common.Models;
using VALVANIA.Revit.RaisedFloor.Frame.Models;
using VALVANIA.Revit.Share.Services;
using static VALVANIA.Revit.RaisedFloor.Common.ElementService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Revit.RaisedFloor.Frame.Services
{
    internal class FrameService : CommonRevitElementService
    {
        /// <summary>
        /// A public static instance shared by every FrameService, built with a 600 by 600 grid.
        /// </summary>
        public static BuildFrameFormat StandardFrameGrid = new BuildFrameFormat(600, 600);

        View _currentView;
        CommonViewService _viewService;
        Share.Models.IDictionaryForBuildFrame _dictionaryForBuildFrame;
        /// <summary>
        /// The base class receives the view's document, which is used as _doc. The view itself is
        /// kept for dimension creation and for view-specific geometry options. The dictionary
        /// supplies every transaction name and user message.
        /// </summary>
        public FrameService(View currentView, Share.Models.IDictionaryForBuildFrame dictionaryForBuildFrame) : base(currentView.Document)
        {
            _currentView = currentView;
            _dictionaryForBuildFrame = dictionaryForBuildFrame;
            _viewService = new CommonViewService();
        }

        #region RemoveDuplicateLines

        /// <summary>
        /// Arcs in the boundary are replaced by straight chords before intersecting, so each plan
        /// line is cut against straight segments only. The result still contains pieces lying
        /// outside the space, for RemoveUnnecessaryLines to filter.
        /// </summary>
        public List<PlanLine> SeparateLinesBySpace(SpatialElement room, IEnumerable<PlanLine> planLines)
        {
            var roomAllCurves = GetAllRoomCurves(room);
            var lines = roomAllCurves
                .OfType<Line>();

            var arcs = roomAllCurves
                .OfType<Arc>()
                .SelectMany(arc => GetCurvesFromArc(arc));

            // Only Line and Arc boundary curves survive this step; any other curve type in the
            // boundary is dropped and cannot split plan lines.
            roomAllCurves = lines.Concat(arcs).ToList();

            return GetNewLinesByIntersections(roomAllCurves, planLines).ToList();
        }

        /// <summary>
        /// A single midpoint test is enough because split pieces lie wholly inside or outside. For
        /// example, a piece from (0,0) to (10,0) is tested at (5,0). Filtering is lazy, so an
        /// unsupported space type throws only when the result is enumerated.
        /// </summary>
        public IEnumerable<PlanLine> RemoveUnnecessaryLines(SpatialElement space, IEnumerable<PlanLine> planLines)
        {
            foreach (var line in planLines)
            {
                var midPoint = (line.EndPoint + line.StartPoint) / 2;
                if (IsPointInSpatial(space, midPoint) == true)
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// Each endpoint must lie within 0.01 internal units of some curve, not necessarily the
        /// same one.
        /// </summary>
        private bool IsLineOnLines(IEnumerable<Curve> curves, Curve line)
        {
            return curves.Any(x => x.Distance(line.GetEndPoint(0)) < 0.01)
                && curves.Any(x => x.Distance(line.GetEndPoint(1)) < 0.01);
        }

        #endregion

        #region Remove points

        /// <summary>
        /// Keeps a rack point only if it lies inside the space. Like RemoveUnnecessaryLines, it
        /// runs lazily on enumeration.
        /// </summary>
        public IEnumerable<PlanPoint> RemoveUnnecessaryRacks(SpatialElement space, IEnumerable<PlanPoint> planPoints)
        {
            foreach (var point in planPoints)
            {
                if (IsPointInSpatial(space, point.Point) == true)
                {
                    yield return point;
                }
            }
        }

        /// <summary>
        /// Dispatches on the runtime type name, so only Room and Space are accepted; any other
        /// spatial element raises an exception naming its type.
        /// </summary>
        private bool IsPointInSpatial(SpatialElement space, XYZ point)
        {
            switch (space.GetType().Name)
            {
                case "Room":
                    return (space as Room).IsPointInRoom(point);
                case "Space":
                    return (space as Space).IsPointInSpace(point);
                default:
                    throw new Exception($"Selected space is {space.GetType()}, but has to be {typeof(Room)} or {typeof(Space)}");
            }
        }

        #endregion

        #region Build

        /// <summary>
        /// For each plan line, both endpoints and every single-point crossing with the boundary are
        /// collected and sorted with XYZ_2DComparer. Each consecutive pair then becomes a piece.
        /// For a line from x=0 to x=20 crossing the boundary at x=5 and x=12, an order of 0, 5, 12,
        /// 20 yields three pieces.
        /// </summary>
        private IEnumerable<PlanLine> GetNewLinesByIntersections(IEnumerable<Curve> spaceCurves, IEnumerable<PlanLine> planLines)
        {
            XYZ_2DComparer comparer2D = new XYZ_2DComparer();

            foreach (var planLine in planLines)
            {
                var line = Line.CreateBound(planLine.StartPoint, planLine.EndPoint);
                List<XYZ> intersections = new List<XYZ>();
                intersections.Add(planLine.StartPoint);

                foreach (var wallCurve in spaceCurves)
                {
                    var intersect = GetIntersection(line, wallCurve);

                    if (intersect != null)
                    {
                        intersections.Add(intersect);
                    }
                }

                intersections.Add(planLine.EndPoint);

                intersections.Sort(comparer2D);

                for (int i = 1; i < intersections.Count; i++)
                {
                    var prevPoint = intersections[i - 1];
                    var curPoint = intersections[i];
                    // Pairs 1.0 internal units apart or closer are skipped. A crossing that
                    // coincides with an endpoint therefore produces no zero-length piece.
                    if (prevPoint.DistanceTo(curPoint) > 1.0)
                    {
                        var newPlaneLine = planLine.CreateLineBaseOnThis(prevPoint, curPoint);
                        // Only rack points of the original line that lie on this piece are carried
                        // over to it.
                        newPlaneLine.Points = planLine.Points.Where(x => x.Point.Is2DPointOnLine(newPlaneLine.GetLine())).ToList();
                        yield return newPlaneLine;
                    }
                }
            }
        }

        /// <summary>
        /// A point is returned only for an Overlap result with exactly one intersection. Any other
        /// result, or several hits such as a line crossing a curve twice, gives null, so that
        /// crossing does not split the line.
        /// </summary>
        public static XYZ GetIntersection(Curve line1, Curve line2)
        {
            IntersectionResultArray intersectionArray = null;

            var res = line1.Intersect(line2, out intersectionArray);

            if (res != SetComparisonResult.Overlap)
                return null;

            if (intersectionArray == null || intersectionArray.Size != 1)
                return null;

            var intersectionResult = intersectionArray.get_Item(0);
            return intersectionResult.XYZPoint;
        }

        /// <summary>
        /// Same single-hit rule for a face; GetFloorsUnderSpace uses it to test a vertical probe
        /// against a floor's top face.
        /// </summary>
        public static XYZ GetIntersection(Face face, Curve line)
        {
            IntersectionResultArray intersectionArray = null;

            var res = face.Intersect(line, out intersectionArray);

            if (res != SetComparisonResult.Overlap)
                return null;

            if (intersectionArray == null || intersectionArray.Size != 1)
                return null;

            var intersectionResult = intersectionArray.get_Item(0);
            return intersectionResult.XYZPoint;
        }

        /// <summary>
        /// Validation failures show a message and return null. Any exception is shown as a message,
        /// and result is then returned as it stood, which can be an assembly already created before
        /// a later step failed. A started transaction left uncommitted by an exception is rolled
        /// back when disposed.
        /// </summary>
        public AssemblyInstance CreateFrame(SpatialElement space, IEnumerable<PlanLine> planLines, IEnumerable<PlanPoint> planPoints, double height, double pointOffset)
        {
            AssemblyInstance result = null;

            var lineSymbol = GetLineFamilySymbol(_doc);
            var pointSymbol = GetPointFamilySymbol(_doc);
            var level = space.Level.GetPlaneReference();

            if (lineSymbol == null)
            {
                _viewService.ShowMessage(_dictionaryForBuildFrame.View_LineSymbolIsNull);
                return result;
            }

            if (pointSymbol == null)
            {
                _viewService.ShowMessage(_dictionaryForBuildFrame.View_PointSymbolIsNull);
                return result;
            }

            if (height <= 0)
            {
                _viewService.ShowMessage(_dictionaryForBuildFrame.View_HeightIsTooSmall);
                return result;
            }

            try
            {
                // Height is converted to internal units by dividing by FootUnitsConverterValue.
                // pointOffset is used as given, with no conversion.
                height = height / FootUnitsConverterValue;

                List<FamilyInstance> horizontals = new List<FamilyInstance>();
                List<FamilyInstance> verticals = new List<FamilyInstance>();
                List<FamilyInstance> points = new List<FamilyInstance>();

                using (Transaction t = new Transaction(_doc, _dictionaryForBuildFrame.Tr_CreateFrame))
                {
                    t.Start();
                    // Symbols must be activated before instances of them are placed.
                    lineSymbol.Activate();
                    pointSymbol.Activate();

                    foreach (var planLine in planLines)
                    {
                        Line line = Line.CreateBound(planLine.StartPoint, planLine.EndPoint);
                        var familyInstanceLine = _doc.Create.NewFamilyInstance(
                            line, lineSymbol, space.Level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);

                        // Lines sit at height plus pointOffset, the top of the pedestals placed
                        // below. With pointOffset 0.5 and a converted height of 1.0, pedestals
                        // start at z 0.5 with height 1.0, and lines are at elevation 1.5.
                        familyInstanceLine.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM).Set(height + pointOffset);
                        // Lines whose type is neither Horizontal nor Vertical are still placed but
                        // join neither list. They are therefore left out of the assembly and the
                        // dimensions.
                        familyInstanceLine.get_Parameter(ParameterForComment).Set(planLine.LineType.ToString());

                        if (planLine.LineType == PlaneLineType.Horizontal)
                        {
                            horizontals.Add(familyInstanceLine);
                        }
                        else if (planLine.LineType == PlaneLineType.Vertical)
                        {
                            verticals.Add(familyInstanceLine);
                        }
                    }

                    foreach (var planPoint in planPoints)
                    {
                        // Z is taken from pointOffset, not from the plan point.
                        var instance = _doc.Create.NewFamilyInstance(new XYZ(planPoint.Point.X, planPoint.Point.Y, pointOffset), pointSymbol, space.Level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                        instance.LookupParameter(PointHeightParameterName).Set(height);
                        points.Add(instance);
                    }

                    t.Commit();
                }

                // Members are committed before this transaction starts, so the assembly is built
                // from elements already in the document.
                using (Transaction t = new Transaction(_doc, _dictionaryForBuildFrame.Tr_CreateFrameAssembly))
                {
                    t.Start();

                    // Named after the line family's category, which every member shares.
                    result = AssemblyInstance.Create(
                        _doc, horizontals.Concat(verticals).Concat(points).Select(x => x.Id).ToList(), lineSymbol.Category.Id);

                    // The mark stores the space's id, linking the assembly to its space.
                    result.get_Parameter(ParameterForMark).Set(space.Id.ToString());

                    t.Commit();

                    // The same Transaction object is restarted under a new name, but only after
                    // the assembly commit succeeded.
                    if (t.GetStatus() == TransactionStatus.Committed)
                    {
                        // The type name joins ElementAssemblyId with the local date and time,
                        // minus dots and colons. Its exact text depends on the current culture's
                        // date and time formats.
                        string createdAt = ElementAssemblyId + "_" + DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToLongTimeString();
                        createdAt = createdAt.Replace(".", "").Replace(":", "");

                        t.Start(_dictionaryForBuildFrame.Tr_SetFrameName);

                        result.AssemblyTypeName = createdAt;

                        t.Commit();
                    }
                }

                // Each dimension runs along the first instance of the other kind, so both lists
                // must be non-empty.
                if (horizontals.Any() && verticals.Any())
                    CreateDimensions(horizontals, verticals);

            }
            catch (Exception er)
            {
                _viewService.ShowMessage(er.Message);
            }

            return result;
        }

        /// <summary>
        /// Returns one inner list per boundary loop, using default boundary options; curve order
        /// follows the segments Revit returns.
        /// </summary>
        public static List<List<Curve>> GetRoomCurves(SpatialElement room)
        {
            var result = new List<List<Curve>>();
            var bndOption = new SpatialElementBoundaryOptions();
            foreach (IList<BoundarySegment> boundaries in room.GetBoundarySegments(bndOption))
            {
                var currentCurves = new List<Curve>();

                foreach (BoundarySegment segment in boundaries)
                {
                    Curve curve = segment.GetCurve();
                    currentCurves.Add(curve);
                }
                result.Add(currentCurves);
            }
            return result;
        }

        public static IEnumerable<Curve> GetAllRoomCurves(SpatialElement room)
        {
            return GetRoomCurves(room).SelectMany(x => x);
        }

        /// <summary>
        /// Appends curves in list order to a new CurveArray.
        /// </summary>
        public CurveArray ConvertListToCurveArray(List<Curve> curves)
        {
            var curveArray = _doc.Application.Create.NewCurveArray();
            curves.ForEach(x => curveArray.Append(x));
            return curveArray;
        }

        /// <summary>
        /// Tessellation returns points along the arc, including its ends; n points give n-1 chords.
        /// </summary>
        private List<Curve> GetCurvesFromArc(Arc arc)
        {
            var result = new List<Curve>();
            var points = arc.Tessellate();

            for (int i = 1; i < points.Count; i++)
            {
                var line = Line.CreateBound(points[i - 1], points[i]);
                result.Add(line);
            }

            return result;
        }

        /// <summary>
        /// Only end points are added, so each curve's start is assumed to be the previous curve's
        /// end. An arc contributes its tessellated points and then its end point again, so that
        /// point appears twice.
        /// </summary>
        public IEnumerable<XYZ> GetXYZsFromCurves(List<Curve> curves)
        {
            var result = new List<XYZ>();

            foreach (var curve in curves)
            {
                if (curve is Arc)
                {
                    var points = (curve as Arc).Tessellate();
                    result.AddRange(points);
                }

                result.Add(curve.GetEndPoint(1));
            }

            return result;
        }

        /// <summary>
        /// References come from each instance's symbol line, computed with ComputeReferences for
        /// the current view, and all dimensions are created in one transaction.
        /// </summary>
        private void CreateDimensions(List<FamilyInstance> horizontals, List<FamilyInstance> verticals)
        {
            Options opt = new Options()
            {
                ComputeReferences = true,
                View = _currentView
            };

            using (Transaction t = new Transaction(_doc, _dictionaryForBuildFrame.Tr_Dimensions))
            {
                t.Start();

                var horizontalsReferences = new ReferenceArray();
                horizontals.ForEach(line => horizontalsReferences.Append(GetCurveReference(line, opt)));
                var horizontalsDimensionLine = (verticals.FirstOrDefault().Location as LocationCurve).Curve as Line;
                _doc.Create.NewDimension(_currentView, horizontalsDimensionLine, horizontalsReferences);

                var verticalsReferences = new ReferenceArray();
                verticals.ForEach(line => verticalsReferences.Append(GetCurveReference(line, opt)));
                var verticalsDimensionLine = (horizontals.FirstOrDefault().Location as LocationCurve).Curve as Line;
                _doc.Create.NewDimension(_currentView, verticalsDimensionLine, verticalsReferences);

                t.Commit();
            }
        }

        /// <summary>
        /// Takes the first geometry object as a GeometryInstance and returns the reference to end 0
        /// of the first Line in its symbol geometry.
        /// </summary>
        private Reference GetCurveReference(FamilyInstance instanceLine, Options opt) => ((((instanceLine.get_Geometry(opt).FirstOrDefault() as GeometryInstance).SymbolGeometry.FirstOrDefault(x => x is Line) as Line)).GetEndPointReference(0));

        /// <summary>
        /// Both outputs are null when no floor is found under the space.
        /// </summary>
        public void GetSlabAndTopFloorUnderSpace(SpatialElement space, out Floor slab, out Floor topFloor)
        {
            var floors = GetFloorsUnderSpace(space);

            GetSlabAndTopFloorFromFloors(floors, out slab, out topFloor);
        }

        private void GetSlabAndTopFloorFromFloors(List<Floor> allFloors, out Floor slab, out Floor topFloor)
        {
            // Ordered by height above level, so slab is the highest floor found.
            allFloors = allFloors.OrderBy(x => x.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).AsDouble()).ToList();

            slab = allFloors.LastOrDefault();

            // topFloor is the floor with the greatest absolute offset; it can be the same floor as
            // slab.
            var orderedByAbsoluteOffset = allFloors.OrderBy(x => x.get_Parameter(BuiltInParameter.FLOOR_ABSOLUTE_OFFSET).AsDouble());
            topFloor = orderedByAbsoluteOffset.LastOrDefault();
        }

        private List<Floor> GetFloorsUnderSpace(SpatialElement space)
        {
            List<Floor> floors = new List<Floor>();

            // Only the start point of the first curve of the first boundary loop is used as the
            // probe position.
            var p = GetRoomCurves(space).FirstOrDefault().Select(x => x.GetEndPoint(0));

            var level = _doc.GetElement(space.LevelId) as Level;

            FilteredElementCollector collector = new FilteredElementCollector(_doc);
            collector.OfClass(typeof(Floor)).WhereElementIsNotElementType();

            ElementLevelFilter elementLevelFilter = new ElementLevelFilter(level.Id);
            var collectedByLevel = collector.WherePasses(elementLevelFilter).Cast<Floor>().ToList();

            foreach (var floor in collectedByLevel)
            {
                var faces = GetFacesFromElement(floor);
                var topFace = GetMaxFace(faces);

                var point = p.FirstOrDefault();
                // The probe runs from 3 internal units (feet) below the point to 3 above it. A
                // floor on the space's level is kept only if its top face crosses that segment.
                double height = 3;
                var l = Line.CreateBound(new XYZ(point.X, point.Y, point.Z - height), new XYZ(point.X, point.Y, point.Z + height));

                if (GetIntersection(topFace, l) != null)
                {
                    floors.Add(floor);
                }
            }

            return floors;
        }

        /// <summary>
        /// Uses default geometry options. Only planar faces of solids at the top level of the
        /// geometry are collected.
        /// </summary>
        private List<PlanarFace> GetFacesFromElement(Element element)
        {
            var faces = new List<PlanarFace>();

            var ge = _doc.Application.Create.NewGeometryOptions();

            foreach (GeometryObject go in element.get_Geometry(ge))
            {
                Solid sol = go as Solid;
                if (sol != null)
                {
                    foreach (Face face in sol.Faces)
                    {
                        if (face as PlanarFace != null)
                        {
                            faces.Add(face as PlanarFace);
                        }
                    }
                }
            }

            return faces;
        }

        /// <summary>
        /// Picks the largest-area face, breaking ties by the highest origin Z. For a slab, equal
        /// top and bottom faces resolve to the top. An empty face list makes Max throw.
        /// </summary>
        private PlanarFace GetMaxFace(IEnumerable<PlanarFace> faces)
        {
            var areaValues = faces.Select(x => x.Area);
            var maxArea = areaValues.Max();
            var maxAreaFacesByZ = faces.Where(x => x.Area == maxArea);
            var maxZPosition = maxAreaFacesByZ.Select(x => x.Origin.Z).Max();

            return maxAreaFacesByZ.FirstOrDefault(x => x.Origin.Z == maxZPosition);
        }

        #endregion
    }
}
