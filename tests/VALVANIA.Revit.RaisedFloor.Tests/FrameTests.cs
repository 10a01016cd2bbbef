/*
 * Builds small models through TestModel: a level, rooms and floors given as millimetre rectangles.
 * It then builds a frame assembly the way the Frame helper describes and checks what the frame
 * services read from it and what the placing steps create. Grid and Crossings make the 600 mm
 * lines and their crossing points, and the Frame helper and the expected values both use them, so
 * assertions compare against the same geometry that built the frame. The handler's placing steps
 * are non-public and reached by reflection through Handler. Each change to the model runs inside
 * TestModel.InTransaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.RaisedFloor.Frame.Commands;
using VALVANIA.Revit.RaisedFloor.Frame.Models;
using VALVANIA.Revit.RaisedFloor.Frame.Services;
using VALVANIA.Revit.Share.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace VALVANIA.Revit.RaisedFloor.Tests
{
    /// <summary>
    /// The frame grid and the elements placed on it, through the services the view models and
    /// PlaceElementsHandler call, in the order they call them.
    /// </summary>
    public class FrameTests
    {
        /// <summary>
        /// Mm scales a count of millimetres into model length; Cell is one 600 mm grid step.
        /// </summary>
        private const double Mm = TestModel.Mm;
        private const double Cell = 600 * Mm;

        [Fact]
        public void BuildFrame_SlabAndTopFloorAreTheHighestFloorUnderTheRoomAndNoneWhereNoFloorIs()
        {
            var document = TestModel.Document(out var level, out var view);
            var room = TestModel.Room(level, TestModel.Rectangle(0, 0, 1800, 1200));
            // bare spans 3000 to 4800 mm, past the floors' end at 2100 mm, so it gets neither slab
            // nor top floor.
            var bare = TestModel.Room(level, TestModel.Rectangle(3000, 0, 4800, 1200));
            // Both floors overlap the room by 300 mm on every side. Only the first is expected
            // back, as slab and as top floor alike.
            var higher = new Floor(level, TestModel.Rectangle(-300, -300, 2100, 1500), 50 * Mm, 100 * Mm);
            new Floor(level, TestModel.Rectangle(-300, -300, 2100, 1500), 200 * Mm, 0);
            var service = new FrameService(view, new EngDictionary());

            service.GetSlabAndTopFloorUnderSpace(room, out var slab, out var topFloor);
            service.GetSlabAndTopFloorUnderSpace(bare, out var noSlab, out var noTopFloor);

            Assert.Same(higher, slab);
            Assert.Same(higher, topFloor);
            Assert.Null(noSlab);
            Assert.Null(noTopFloor);
        }

        [Fact]
        public void PlaceElements_FrameGivesGridHeightAndRoomToRoofPanelsRacksAndBeamsThatThenMakeItBuilt()
        {
            var document = TestModel.Document(out var level, out _);
            var room = TestModel.Room(level, TestModel.Rectangle(0, 0, 1800, 1200));
            var grid = Grid(1800, 1200);
            // Racks 500 mm tall, with points and racks raised by a 100 mm offset.
            var frame = Frame(document, room, grid, 500 * Mm, 100 * Mm);
            // Each symbol is named with the service's family prefix, so each lookup below finds
            // exactly one; Single throws if there are none or several.
            TestModel.RackSymbol(document, ElementService.RackFamilyPrefix + "_STF", "STF-300");
            TestModel.BeamSymbol(document, ElementService.BeamFamilyPrefix + "_41", "41x41");
            TestModel.RaisedFloorType(document);
            var rackSymbol = ElementService.GetAllRackSymbols(document).Single();
            var beamSymbol = ElementService.GetAllBeamSymbols(document).Single();
            var floorType = ElementService.GetAllRaisedFloorAsRoofSymbols(document).Single();
            var frameService = new AssemblyFrameService(document);

            var (curves, points, height) = frameService.GetFrameElementsFromFrameAssembly(frame);
            var offset = frameService.GetOffsetFromRackPoint(frame);
            var space = frameService.GetSpaceFromAssembly(frame);

            // Curves come back horizontals first, then verticals, the order in which the Frame
            // helper put them into the assembly.
            Assert.Equal(grid.OrderBy(x => x.Type == PlaneLineType.Vertical).Select(x => x.Line), curves);
            // Points are expected at z 0, not at the 100 mm they were placed at; the offset is
            // read separately.
            Assert.Equal(Crossings(grid, 0), points.Select(x => (x.X, x.Y, x.Z)));
            Assert.Equal(500 * Mm, height, 9);
            Assert.Equal(height, frameService.GetHeightFromAssembly(frame));
            Assert.Equal(100 * Mm, offset, 9);
            Assert.Same(room, space);
            Assert.Same(level, frameService.GetLevelFromSpace(space));
            // Not built yet: the assembly holds only lines and points.
            Assert.False(ElementService.IsAlreadyBuildFrame(frame));

            // The roof at the frame's top (500 + 100 mm), split along the inner grid lines: 3 x 2 cells.
            var roof = new RaisedFloorService(document, new EngDictionary()).CreateRaisedFloorAsRoof(space, floorType.Id, height + offset, curves);

            // get_BoundingBox(null) gives the model box; its bottom is at 500 + 100 = 600 mm.
            Assert.Equal(600 * Mm, roof.get_BoundingBox(null).Min.Z, 9);
            // Six equal panels of 0.6 x 0.6 = 0.36 square metres, one per cell of the 1800 x 1200
            // room.
            Assert.Equal(Enumerable.Repeat(0.36, 6), PanelAreas(roof));

            // Racks stop under the panels and beams: 500 - 30 - 41 = 429 mm asked, 425 mm in the
            // catalogue.
            var rackHeight = height - ElementService.GetPanelThickness(document, roof) - ElementService.GetBeamSectionHeight(beamSymbol);
            var handler = new PlaceElementsHandler();
            var racks = new List<FamilyInstance>();
            FamilyInstance mainBeam = null;
            FamilyInstance helpBeam = null;
            FamilyInstance downBeam = null;
            TestModel.InTransaction(document, () =>
            {
                rackSymbol.Activate();
                beamSymbol.Activate();
                foreach (var point in points)
                    racks.Add(Handler<FamilyInstance>(handler, "CreateRack", document, point, rackSymbol, level, rackHeight, offset, StructuralType.NonStructural));
                // Horizontals are at Y 0, 600 and 1200 mm, so this picks the 600 mm line, which
                // runs the full 1800 mm.
                var along = curves.First(x => x.IsHorizontal() && x.GetEndPoint(0).Y > 0);
                // Pieces of cross lines between two main beams, as the handler cuts them; the
                // second is drawn towards -Y.
                var across = Line.CreateBound(new XYZ(Cell, 0, 0), new XYZ(Cell, Cell, 0));
                var down = Line.CreateBound(new XYZ(2 * Cell, Cell, 0), new XYZ(2 * Cell, 0, 0));
                // The cross beams get half the section width as an offset at each end: 41 / 2 =
                // 20.5 mm, as asserted below.
                var width = ElementService.GetBeamSectionWidth(beamSymbol);
                // The main beam has no end offset.
                mainBeam = Handler<FamilyInstance>(handler, "CreateBeam", document, along, beamSymbol, level, rackHeight, offset, StructuralType.NonStructural, 0.0);
                helpBeam = Handler<FamilyInstance>(handler, "CreateBeam", document, across, beamSymbol, level, rackHeight, offset, StructuralType.NonStructural, width / 2);
                downBeam = Handler<FamilyInstance>(handler, "CreateBeam", document, down, beamSymbol, level, rackHeight, offset, StructuralType.NonStructural, width / 2);
            });

            Assert.Equal(points.Count, racks.Count);
            Assert.All(racks, rack =>
            {
                // Each rack keeps the 429 mm asked for, stores the catalogue's 425 mm and stands
                // at the 100 mm point offset.
                Assert.Equal(429 * Mm, rack.LookupParameter(ElementService.RackHeightParameterName).AsDouble(), 9);
                Assert.Equal(425 * Mm, rack.LookupParameter(ElementService.RackAdditionalHeightParameterName).AsDouble(), 9);
                Assert.Equal(100 * Mm, rack.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM).AsDouble(), 9);
            });
            Assert.Equal(points.Select(x => (x.X, x.Y)), racks.Select(x => (x.Location as LocationPoint).Point).Select(x => (x.X, x.Y)));
            // Beams rest on the racks: 100 mm offset + 429 mm rack = 529 mm. Rotation follows the
            // line's direction: +X gives 0, +Y gives +90°, -Y gives -90°.
            foreach (var (beam, length, rotation, endOffset) in new[] { (mainBeam, 1800, 0, 0), (helpBeam, 600, Math.PI / 2, 20.5), (downBeam, 600, -Math.PI / 2, 20.5) })
            {
                Assert.Equal(length * Mm, beam.LookupParameter(ElementService.BeamLengthParameterName).AsDouble(), 9);
                Assert.Equal(529 * Mm, beam.get_Parameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM).AsDouble(), 9);
                Assert.Equal(rotation, (beam.Location as LocationPoint).Rotation, 9);
                Assert.Equal(endOffset * Mm, beam.LookupParameter(ElementService.BeamStartOffsetParameterName).AsDouble(), 9);
                Assert.Equal(endOffset * Mm, beam.LookupParameter(ElementService.BeamEndOffsetParameterName).AsDouble(), 9);
            }
            // Turned about its start, so it stays where the grid line starts.
            Assert.True((helpBeam.Location as LocationPoint).Point.IsAlmostEqualTo(new XYZ(Cell, 0, 0)));
            Assert.True((downBeam.Location as LocationPoint).Point.IsAlmostEqualTo(new XYZ(2 * Cell, Cell, 0)));

            TestModel.InTransaction(document, () => ElementService.AddElementsToAssembly(frame, new Element[] { roof, mainBeam, helpBeam, downBeam }.Concat(racks)));

            // With the roof, beams and racks added to the assembly, the frame now counts as built.
            Assert.True(ElementService.IsAlreadyBuildFrame(frame));
        }

        [Fact]
        public void RaisedFloor_RoomHoleIsCutOutOfThePanels()
        {
            var document = TestModel.Document(out var level, out _);
            // The second rectangle is the room's hole: the middle 600 mm cell of the 3 x 3 grid.
            var room = TestModel.Room(level, TestModel.Rectangle(0, 0, 1800, 1800), TestModel.Rectangle(600, 600, 1200, 1200));
            var floorType = TestModel.RaisedFloorType(document);
            var separations = Grid(1800, 1800).Select(x => (Curve)x.Line).ToList();

            var roof = new RaisedFloorService(document, new EngDictionary()).CreateRaisedFloorAsRoof(room, floorType.Id, 600 * Mm, separations);

            // Every panel is a whole cell and the middle one, the hole, has none.
            var areas = PanelAreas(roof);
            Assert.Equal(Enumerable.Repeat(0.36, 8), areas);
            // Eight cells of 0.36 sum to 3.24 - 0.36 = 2.88 square metres.
            Assert.Equal(1.8 * 1.8 - 0.6 * 0.6, areas.Sum(), 9);
        }

        [Fact]
        public void PlaceElements_FrameWhoseMarkNamesNoElementFindsTheRoomHoldingItsCentreOrNone()
        {
            var document = TestModel.Document(out var level, out _);
            TestModel.Room(level, TestModel.Rectangle(3000, 0, 4800, 1200));
            var gone = TestModel.Room(level, TestModel.Rectangle(6000, 0, 7800, 1200));
            var room = TestModel.Room(level, TestModel.Rectangle(0, 0, 1800, 1200));
            // Of the three rooms, only the one at the origin holds the grid's centre, (900, 600)
            // mm.
            var frame = Frame(document, room, Grid(1800, 1200), 500 * Mm, 0);
            TestModel.InTransaction(document, () =>
            {
                document.Delete(gone.Id);
                // The mark now points at the id of the deleted room, and the assert below expects
                // the room holding the frame's centre instead.
                frame.get_Parameter(ElementService.ParameterForMark).Set(gone.Id.ToString());
            });

            Assert.Same(room, new AssemblyFrameService(document).GetSpaceFromAssembly(frame));

            // An assembly of no family instance, outside every room, with a room on another level.
            var upper = new Level(document, "Level 2", 3000 * Mm);
            TestModel.Room(upper, TestModel.Rectangle(0, 0, 1800, 1200));
            var floor = new Floor(level, TestModel.Rectangle(9000, 0, 9600, 600), 50 * Mm, 0);
            AssemblyInstance loose = null;
            // This assembly holds a floor, not family instances; both lookups must return null
            // rather than throw.
            TestModel.InTransaction(document, () => loose = AssemblyInstance.Create(document, new[] { floor.Id }, floor.Category.Id));

            Assert.Null(new AssemblyFrameService(document).GetSpaceFromAssembly(loose));
            Assert.Null(new AssemblyFrameService(document).GetLevelFromAssembly(loose));
        }

        /// <summary>
        /// The 600 mm grid over the rectangle from the origin (sizes in millimetres), border lines
        /// included, each line running towards +X or +Y as ViewPlanService draws them.
        /// </summary>
        private static List<(Line Line, PlaneLineType Type)> Grid(int width, int depth)
        {
            // width / 600 + 1 lines per direction: 1800 gives 4 verticals, at 0, 600, 1200 and
            // 1800 mm.
            var xs = Enumerable.Range(0, width / 600 + 1).Select(i => i * Cell);
            var ys = Enumerable.Range(0, depth / 600 + 1).Select(i => i * Cell);
            // Verticals come first in the list; callers that need horizontals first reorder it.
            return xs.Select(x => (Line.CreateBound(new XYZ(x, 0, 0), new XYZ(x, depth * Mm, 0)), PlaneLineType.Vertical))
                .Concat(ys.Select(y => (Line.CreateBound(new XYZ(0, y, 0), new XYZ(width * Mm, y, 0)), PlaneLineType.Horizontal)))
                .ToList();
        }

        private static IEnumerable<(double X, double Y, double Z)> Crossings(List<(Line Line, PlaneLineType Type)> grid, double z)
        {
            // Crossing coordinates come from each line's start point: the X of verticals and the Y
            // of horizontals.
            var xs = grid.Where(x => x.Type == PlaneLineType.Vertical).Select(x => x.Line.GetEndPoint(0).X);
            var ys = grid.Where(x => x.Type == PlaneLineType.Horizontal).Select(x => x.Line.GetEndPoint(0).Y);
            // Pairs every X with every Y, ordered by X and then Y: 1800 x 1200 gives 4 x 3 = 12
            // points.
            return xs.SelectMany(x => ys.Select(y => (x, y, z))).ToList();
        }

        /// <summary>
        /// A frame as FrameService.CreateFrame makes it: a VALVANIA_Line along each grid line at the
        /// racks' top, a VALVANIA_Point with its height at each crossing at the point offset, then
        /// the assembly of them (horizontals, verticals, points) marked with the room's id.
        /// </summary>
        private static AssemblyInstance Frame(Document document, Room room, List<(Line Line, PlaneLineType Type)> grid, double height, double pointOffset)
        {
            TestModel.FrameSymbols(document);
            var lineSymbol = ElementService.GetLineFamilySymbol(document);
            var pointSymbol = ElementService.GetPointFamilySymbol(document);
            var members = new List<FamilyInstance>();
            TestModel.InTransaction(document, () =>
            {
                lineSymbol.Activate();
                pointSymbol.Activate();
                // Sorting on the bool puts horizontals, whose key is false, first.
                foreach (var (line, type) in grid.OrderBy(x => x.Type == PlaneLineType.Vertical))
                {
                    var instance = document.Create.NewFamilyInstance(line, lineSymbol, room.Level, StructuralType.NonStructural);
                    instance.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM).Set(height + pointOffset);
                    // The comment parameter holds the enum name, Horizontal or Vertical, recording
                    // the line's type on the instance.
                    instance.get_Parameter(ElementService.ParameterForComment).Set(type.ToString());
                    members.Add(instance);
                }
                foreach (var (x, y, z) in Crossings(grid, pointOffset))
                {
                    var instance = document.Create.NewFamilyInstance(new XYZ(x, y, z), pointSymbol, room.Level, StructuralType.NonStructural);
                    // The points' height parameter carries the rack height; their own z is the
                    // offset.
                    instance.LookupParameter(ElementService.PointHeightParameterName).Set(height);
                    members.Add(instance);
                }
            });
            AssemblyInstance frame = null;
            TestModel.InTransaction(document, () =>
            {
                frame = AssemblyInstance.Create(document, members.Select(x => x.Id).ToList(), members[0].Category.Id);
                // The mark stores the room's id as text; the type name is ElementAssemblyId
                // followed by a suffix.
                frame.get_Parameter(ElementService.ParameterForMark).Set(room.Id.ToString());
                frame.AssemblyTypeName = ElementService.ElementAssemblyId + "_01022024_100530";
            });
            return frame;
        }

        /// <summary>
        /// Calls the handler's own placing step; its Execute needs the window's progress bar.
        /// </summary>
        private static T Handler<T>(PlaceElementsHandler handler, string method, params object[] arguments)
        {
            // The method is found by name alone among non-public instance methods. An overload
            // makes GetMethod throw AmbiguousMatchException, and a missing name makes it return
            // null. The arguments must match the parameters in order and type.
            return (T)typeof(PlaceElementsHandler).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(handler, arguments);
        }

        /// <summary>
        /// The panels' areas in square metres.
        /// </summary>
        private static List<double> PanelAreas(FootPrintRoof roof)
        {
            // Each panel's computed area is divided by Mm² and by 1e6 to give square metres, then
            // rounded to nine places so equal cells compare exactly.
            return roof.CurtainGrids.Single().GetPanelIds()
                .Select(x => roof.Document.GetElement(x).get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble())
                .Select(x => Math.Round(x / (Mm * Mm) / 1e6, 9))
                .ToList();
        }
    }
}
