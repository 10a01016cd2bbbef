/*
 * Tests the specification view models against a small model of racks, beams and raised floor
 * panels. Model places the elements and Groups wraps each one in an ElementVM, adding a second,
 * join ElementVM for each rack. It then groups them into ElementGroupVM by their column texts, as
 * the specification window does. The tests check three things: the rows the tables show once a
 * reserve is applied, that an edit made through a group reaches every element, and that
 * ElementGroupVM_Compare sorts both ways by text and by count.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.RaisedFloor.Common.Models;
using VALVANIA.Revit.RaisedFloor.Frame.Services;
using VALVANIA.Revit.RaisedFloor.Specification.Models;
using VALVANIA.Revit.RaisedFloor.Specification.Models.Comparers;
using VALVANIA.Revit.Share.Models;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace VALVANIA.Revit.RaisedFloor.Tests
{
    public class SpecificationTests
    {
        [Fact]
        public void Specification_GroupsGiveTheRowsTheTablesShow()
        {
            // The out document is not needed here; only the elements are grouped.
            var groups = Groups(Model(out _));

            // Grouped by type name as the detailed tab shows them; the reserve goes to every group.
            var sections = groups.GroupBy(x => x.SymbolName).Select(x => new CommonGroupVM(x.ToList(), x.Key)).ToList();
            // Reading the expected rows: piece counts round up after the reserve, so 2 racks × 1.1
            // = 2.2 becomes 3 and 3 short beams × 1.1 = 3.3 becomes 4. Metre counts do not round,
            // so 2.5 m × 1.1 = 2.75.
            sections.ForEach(x => x.ReservePercent = 10);

            // Each section holds exactly one group here, or Single would throw.
            var rows = sections.Select(x => x.Elements.Single()).Select(x => (x.SymbolName, x.Name, x.VendorCode, x.Units, x.Mass, x.Count)).ToList();
            // The expected rows also show the fallbacks. B-600 has an empty vendor code and shows
            // its element code, while B-300 shows its mark. The panel row takes its name and
            // vendor code from the floor type name. The panel mass goes through ToString, so its
            // decimal separator follows the current culture.
            Assert.Equal(new[]
            {
                ("STD-700", "Стойка", "R-700", "шт.", "1,2 кг", 3.0),
                ("B-600", "Балка", "EC-600", "м", "", 2.75),
                ("B-300", "Балка короткая", "M-300", "шт.", "", 4.0),
                ("Металлическая_38_0%_PFP3860ST-BL", "Плита Металлическая", "PFP3860ST-BL", "шт.", 15.4.ToString(), 3.0),
                ("Опора STD-700", "Опора STD-700", "J-700", "шт.", "0,3", 3.0),
            }, rows);
        }

        [Fact]
        public void Specification_AnEditThroughAGroupWritesEveryElement()
        {
            var groups = Groups(Model(out var document));
            // Both long beams land in one group because their lengths are not part of the grouping
            // key.
            var beams = groups.Single(x => x.SymbolName == "B-600");

            // Setting Notes on the group writes the notes parameter of each element in it; only
            // the B-600 family carries that parameter.
            beams.Notes = "Проверено";

            // After the write, the group still holds both beams, and each one reads back the new
            // text.
            Assert.Equal(2, beams.Elements.Count);
            Assert.All(beams.Elements, x => Assert.Equal("Проверено", x.Model.get_Parameter(ElementService.NotesParameter.ADSK_Id).AsString()));
            Assert.Equal("Проверено", beams.Notes);
        }

        [Fact]
        public void Sorting_OrdersByATextColumnAndByCountBothWays()
        {
            // Joins are left out, leaving four groups: racks, B-600, B-300 and panels.
            var groups = Groups(Model(out _)).Where(x => x.SymbolName != "Опора STD-700").ToList();

            groups.Sort(new ElementGroupVM_Compare(CompareDirection.Up, nameof(ElementGroupVM.VendorCode)));
            Assert.Equal(new[] { "EC-600", "M-300", "PFP3860ST-BL", "R-700" }, groups.Select(x => x.VendorCode));
            groups.Sort(new ElementGroupVM_Compare(CompareDirection.Down, nameof(ElementGroupVM.VendorCode)));
            Assert.Equal(new[] { "R-700", "PFP3860ST-BL", "M-300", "EC-600" }, groups.Select(x => x.VendorCode));

            // A comparer made without a direction sorts ascending, as the first count assertion
            // shows.
            var byCount = new ElementGroupVM_Compare(nameof(ElementGroupVM.Count));
            groups.Sort(byCount);
            // The counts are 2 racks, 2 panels, 2.5 m of B-600 (1000 + 1500 mm) and 3 short beams.
            Assert.Equal(new[] { 2.0, 2.0, 2.5, 3.0 }, groups.Select(x => x.Count));
            // SetDirection turns the same comparer around, so it need not be rebuilt.
            byCount.SetDirection(CompareDirection.Down);
            groups.Sort(byCount);
            Assert.Equal(new[] { 3.0, 2.5, 2.0, 2.0 }, groups.Select(x => x.Count));
        }

        /// <summary>
        /// As the specification window does: every element, racks once more as their join, grouped
        /// by the text of each column.
        /// </summary>
        private static List<ElementGroupVM> Groups(List<Element> elements)
        {
            // A rack is recognised by the family name of its type starting with the rack prefix.
            var racks = elements.Where(x => ((ElementType)x.Document.GetElement(x.GetTypeId())).FamilyName.StartsWith(ElementService.RackFamilyPrefix));
            // The grouping key holds each column's text, so elements that differ only in something
            // unshown, such as length, share a group.
            return elements.Select(x => new ElementVM(x, false))
                .Concat(racks.Select(x => new ElementVM(x, true)))
                .GroupBy(x => (x.SymbolName, x.Number.Value, x.VendorCode.Value, x.Name.Value, x.Units.Value, x.Mass.Value, x.Notes.Value))
                .Select(x => new ElementGroupVM(x.ToList()))
                .ToList();
        }

        /// <summary>
        /// Two racks with a text mass and a join, two beams counted by length (1000 and 1500 mm) with
        /// only an element code, three beams counted by piece with only a mark, and two panels
        /// whose type carries nothing but a catalogue name.
        /// </summary>
        private static List<Element> Model(out Document document)
        {
            // The level is kept for placing elements and the room; the view is dropped.
            document = TestModel.Document(out var level, out _);
            var rack = TestModel.RackSymbol(document, "VALVANIA_R_STD", "STD-700");
            Adsk(rack, ElementService.NameParameter, "Стойка");
            Adsk(rack, ElementService.VendorCodeParameter, "R-700");
            Adsk(rack, ElementService.UnitsParameter, "шт.");
            Adsk(rack, ElementService.MassTextParameter, "1,2 кг");
            // The numeric mass sits beside the text mass, but the expected rack row shows the text
            // "1,2 кг".
            rack.AddParameter(ElementService.MassParameter.ADSK_Name, StorageType.Double, 1.2, ElementService.MassParameter.ADSK_Id);
            // The join vendor code and mass sit on the rack type, and they feed the "Опора
            // STD-700" join row.
            rack.AddParameter(ElementService.RackJoinVendorCodeParameterName, StorageType.String, "J-700");
            rack.AddParameter(ElementService.RackJoinMassParameterName, StorageType.String, "0,3");

            var longBeam = TestModel.BeamSymbol(document, "VALVANIA_B_600", "B-600");
            // Only this family gets length and notes instance parameters, so its beams are counted
            // in metres and can take notes.
            longBeam.Family.AddInstanceParameter(ElementService.LengthParameter.ADSK_Name, StorageType.Double, ElementService.LengthParameter.ADSK_Id, 0.0);
            longBeam.Family.AddInstanceParameter(ElementService.NotesParameter.ADSK_Name, StorageType.String, ElementService.NotesParameter.ADSK_Id, string.Empty);
            Adsk(longBeam, ElementService.NameParameter, "Балка");
            // The vendor code is left empty so that the row shows the element code instead.
            Adsk(longBeam, ElementService.VendorCodeParameter, string.Empty);
            Adsk(longBeam, ElementService.ElementCodeParameter, "EC-600");
            Adsk(longBeam, ElementService.UnitsParameter, "м");

            var shortBeam = TestModel.BeamSymbol(document, "VALVANIA_B_300", "B-300");
            Adsk(shortBeam, ElementService.NameParameter, "Балка короткая");
            Adsk(shortBeam, ElementService.MarkParameter, "M-300");
            Adsk(shortBeam, ElementService.UnitsParameter, ElementService.ElementUnitsText);

            var elements = new List<Element>();
            var placement = level;
            var model = document;
            // Instances must be placed inside a transaction, and each symbol is activated before
            // any instance of it is created.
            TestModel.InTransaction(document, () =>
            {
                foreach (var symbol in new[] { rack, longBeam, shortBeam })
                    symbol.Activate();
                for (int i = 0; i < 2; i++)
                    elements.Add(ElementService.CreateRack(model, rack, placement, new XYZ(i, 0, 0), StructuralType.NonStructural));
                foreach (var length in new[] { 1000, 1500 })
                {
                    var beam = ElementService.CreateBeam(model, longBeam, placement, new XYZ(), StructuralType.NonStructural);
                    // Millimetres are turned into feet: 1000 / 304.8 ≈ 3.28 ft and 1500 / 304.8 ≈
                    // 4.92 ft.
                    beam.get_Parameter(ElementService.LengthParameter.ADSK_Id).Set(length / 304.8);
                    elements.Add(beam);
                }
                for (int i = 0; i < 3; i++)
                    elements.Add(ElementService.CreateBeam(model, shortBeam, placement, new XYZ(), StructuralType.NonStructural));
            });

            var floorType = TestModel.RaisedFloorType(document, "VALVANIA_Металлическая_38_0%_PFP3860ST-BL");
            // The room is 1200 by 600 mm.
            var room = TestModel.Room(level, TestModel.Rectangle(0, 0, 1200, 600));
            // This line at x = 600 mm splits the room into two 600 × 600 mm halves, which give the
            // two panels counted above.
            var separation = Line.CreateBound(new XYZ(600, 0, 0) * TestModel.Mm, new XYZ(600, 600, 0) * TestModel.Mm);
            new RaisedFloorService(document, new EngDictionary()).CreateRaisedFloorAsRoof(room, floorType.Id, 0, new List<Curve> { separation });
            // Panels are collected only after the floor is built, so they are not among the
            // transaction's elements.
            elements.AddRange(new FilteredElementCollector(document).OfClass(typeof(Panel)).ToElements());
            return elements;
        }

        private static void Adsk(Element element, ParameterCast parameter, string value)
        {
            // Each value is added as a string parameter under its ADSK name and id.
            element.AddParameter(parameter.ADSK_Name, StorageType.String, value, parameter.ADSK_Id);
        }
    }
}
