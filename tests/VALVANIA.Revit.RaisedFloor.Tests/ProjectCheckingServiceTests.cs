using Autodesk.Revit.DB;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Services;
using System.Linq;
using Xunit;

namespace VALVANIA.Revit.RaisedFloor.Tests
{
    public class ProjectCheckingServiceTests
    {
        [Fact]
        public void CheckTemplate_CompleteFamiliesPassEveryRowAndLeaveNoSample()
        {
            var document = Template(firstRackHasH: true);
            var dictionary = new EngDictionary();

            var rows = new ProjectCheckingService(document, dictionary).GetPluginStatus(new CommonViewService().GetFamiliesNames());

            Assert.Equal(new[] { dictionary.View_FamiliesInProject, dictionary.View_FrameFamiliesChecking, dictionary.View_BeamsFamiliesChecking, dictionary.View_RacksFamiliesChecking, dictionary.View_PanelTypesChecking }, rows.Select(x => x.Text));
            Assert.All(rows, x => Assert.True(x.Status, x.Text + ": " + x.ErrorMsg));
            Assert.Empty(new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)));
        }

        [Fact]
        public void CheckTemplate_TheFirstRackTypeWithoutHFailsTheRackRow()
        {
            var document = Template(firstRackHasH: false);

            var rows = new ProjectCheckingService(document, new EngDictionary()).GetPluginStatus(new[] { "VALVANIA_Line", "VALVANIA_Point" });

            Assert.False(rows[3].Status);
            Assert.Contains("'H'", rows[3].ErrorMsg);
            Assert.True(rows.Where((x, i) => i != 3).All(x => x.Status));
        }

        [Fact]
        public void CheckTemplate_MissingFamiliesAndTypesFailTheirRows()
        {
            var document = TestModel.Document(out _, out _);

            var rows = new ProjectCheckingService(document, new EngDictionary()).GetPluginStatus(new[] { "VALVANIA_Line" });

            Assert.All(rows, x => Assert.False(x.Status));
            Assert.Equal("Family symbols are not exist", rows[0].ErrorMsg);
            Assert.Equal("Family symbols are not exist", rows[4].ErrorMsg);
        }

        /// <summary>
        /// The frame families, a beam type, two rack types (the first without H when asked) and a
        /// panel type with every parameter the check looks for.
        /// </summary>
        private static Document Template(bool firstRackHasH)
        {
            var document = TestModel.Document(out _, out _);
            TestModel.FrameSymbols(document);
            TestModel.BeamSymbol(document, "VALVANIA_B_Main", "B-600");
            TestModel.RackSymbol(document, "VALVANIA_R_STF", "STF-300", firstRackHasH);
            TestModel.RackSymbol(document, "VALVANIA_R_STD", "STD-700");
            var panelType = new PanelType(document, "VALVANIA_Panel", 30 * TestModel.Mm);
            foreach (var parameter in new[] { ElementService.NameParameter, ElementService.MarkParameter, ElementService.VendorCodeParameter, ElementService.ElementCodeParameter, ElementService.MassParameter, ElementService.MassTextParameter, ElementService.MaterialParameter, ElementService.UnitsParameter })
                panelType.AddParameter(parameter.ADSK_Name, StorageType.String, string.Empty, parameter.ADSK_Id);
            return document;
        }
    }
}
