/*
 * Checks that setting a rack's height stores the height asked for and also stores a catalogue
 * height taken from the rack's symbol. It also checks that a rack whose symbol was built without
 * that data makes the call throw.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using VALVANIA.Revit.RaisedFloor.Common;
using System;
using Xunit;

namespace VALVANIA.Revit.RaisedFloor.Tests
{
    public class ElementServiceTests
    {
        [Fact]
        public void RackHeight_TakesTheLargestCatalogueSizeNotAboveTheAskedHeight()
        {
            var document = TestModel.Document(out var level, out _);
            var rackSymbol = TestModel.RackSymbol(document, "VALVANIA_R_STD", "STD-700");
            // Made with withH: false, so the rack placed from it gives the failing case at the
            // end.
            var rackWithoutH = TestModel.RackSymbol(document, "VALVANIA_R_STF", "STF-300", withH: false);

            TestModel.InTransaction(document, () =>
            {
                // Revit requires a symbol to be activated before instances are placed from it.
                rackSymbol.Activate();
                rackWithoutH.Activate();
                // Between sizes, on a size, and below every size.
                foreach (var (asked, expected) in new[] { (700.0, 675.0), (875.0, 875.0), (250.0, 0.0) })
                {
                    var rack = ElementService.CreateRack(document, rackSymbol, level, new XYZ(), StructuralType.NonStructural);
                    // Heights are given in millimetres and divided by 304.8 into feet, the model's
                    // length unit. The reads below multiply back and compare to six decimals.
                    ElementService.SetHeightForElementAsRack(rack, asked / 304.8);

                    Assert.Equal(asked, rack.LookupParameter(ElementService.RackHeightParameterName).AsDouble() * 304.8, 6);
                    // The expected catalogue size: 700 drops to 675, 875 is kept as it is, and 250
                    // finds no size at or under it, so 0 is stored.
                    Assert.Equal(expected, rack.LookupParameter(ElementService.RackAdditionalHeightParameterName).AsDouble() * 304.8, 6);
                }

                var incomplete = ElementService.CreateRack(document, rackWithoutH, level, new XYZ(), StructuralType.NonStructural);
                // The call throws a plain Exception, and its message must name the
                // additional-height parameter.
                var error = Assert.Throws<Exception>(() => ElementService.SetHeightForElementAsRack(incomplete, 700 / 304.8));
                Assert.Contains(ElementService.RackAdditionalHeightParameterName, error.Message);
            });
        }
    }
}
