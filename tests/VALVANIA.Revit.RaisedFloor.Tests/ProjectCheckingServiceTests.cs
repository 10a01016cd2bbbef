/*
 * Tests the template check, which gives one status row per check of the families, frame, beam,
 * rack and panel types. Each test builds a document with TestModel and the local Template and
 * PanelType helpers, runs GetPluginStatus on a list of family names, and asserts each row's Status
 * and ErrorMsg. A complete template passes every row and leaves no family instance behind. Putting
 * an incomplete type ahead of complete ones fails the last three rows, each naming its missing
 * parameter. An empty document fails every row.
 */
using Autodesk.Revit.DB;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.RaisedFloor.Common.Models;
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
            var document = Template(firstTypesComplete: true);
            var dictionary = new EngDictionary();

            // The family names come from CommonViewService, as the add-in's own list of families
            // to look for.
            var rows = new ProjectCheckingService(document, dictionary).GetPluginStatus(new CommonViewService().GetFamiliesNames());

            // The rows come back in a fixed order: families, frame, beams, racks and panel types.
            Assert.Equal(new[] { dictionary.View_FamiliesInProject, dictionary.View_FrameFamiliesChecking, dictionary.View_BeamsFamiliesChecking, dictionary.View_RacksFamiliesChecking, dictionary.View_PanelTypesChecking }, rows.Select(x => x.Text));
            Assert.All(rows, x => Assert.True(x.Status, x.Text + ": " + x.ErrorMsg));
            // Whatever the check does in the document, no family instance may be left afterwards.
            Assert.Empty(new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)));
        }

        [Fact]
        public void CheckTemplate_AnIncompleteTypeBeforeCompleteOnesFailsItsRow()
        {
            var document = Template(firstTypesComplete: false);

            // Only the two frame family names are passed, and Template created both, so rows 0 and
            // 1 pass.
            var rows = new ProjectCheckingService(document, new EngDictionary()).GetPluginStatus(new[] { "VALVANIA_Line", "VALVANIA_Point" });

            Assert.True(rows[0].Status && rows[1].Status);
            // The complete beam, rack and panel types created later do not save their rows; the
            // first, incomplete type fails each one.
            Assert.All(rows.Skip(2), x => Assert.False(x.Status, x.Text));
            // Each failing row names its missing parameter in single quotes: the section height
            // for the beam and H for the rack.
            Assert.Contains("'" + ElementService.BeamSectionHeightParameterName + "'", rows[2].ErrorMsg);
            Assert.Contains("'H'", rows[3].ErrorMsg);
            Assert.Contains("'" + ElementService.MassParameter.ADSK_Name + "'", rows[4].ErrorMsg);
        }

        [Fact]
        public void CheckTemplate_MissingFamiliesAndTypesFailTheirRows()
        {
            // A document with only a level and a plan view, so no family or type exists.
            var document = TestModel.Document(out _, out _);

            var rows = new ProjectCheckingService(document, new EngDictionary()).GetPluginStatus(new[] { "VALVANIA_Line" });

            Assert.All(rows, x => Assert.False(x.Status));
            // The families row and the panel types row both give this same message when nothing
            // exists.
            Assert.Equal("Family symbols are not exist", rows[0].ErrorMsg);
            Assert.Equal("Family symbols are not exist", rows[4].ErrorMsg);
        }

        /// <summary>
        /// The frame families, and beam, rack and panel types with every parameter the check looks
        /// for; when asked, each list of types starts with one that lacks a parameter (the beam
        /// its section height, the rack H, the panel its mass).
        /// </summary>
        private static Document Template(bool firstTypesComplete)
        {
            var document = TestModel.Document(out _, out _);
            TestModel.FrameSymbols(document);
            if (!firstTypesComplete)
            {
                // These are created before the complete types, so the check meets them first.
                TestModel.BeamSymbol(document, "VALVANIA_B_Help", "B-300", withSectionHeight: false);
                PanelType(document, "VALVANIA_Panel_Light", ElementService.MassParameter);
            }
            TestModel.BeamSymbol(document, "VALVANIA_B_Main", "B-600");
            // firstTypesComplete is passed as withH, so in the incomplete case this first rack
            // type lacks H.
            TestModel.RackSymbol(document, "VALVANIA_R_STF", "STF-300", firstTypesComplete);
            TestModel.RackSymbol(document, "VALVANIA_R_STD", "STD-700");
            // With null, no parameter is left out and this panel type is complete.
            PanelType(document, "VALVANIA_Panel", null);
            return document;
        }

        private static void PanelType(Document document, string name, ParameterCast without)
        {
            var panelType = new PanelType(document, name, 30 * TestModel.Mm);
            // Each listed parameter is added as an empty string with its ADSK name and id, except
            // the one given as without.
            foreach (var parameter in new[] { ElementService.NameParameter, ElementService.MarkParameter, ElementService.VendorCodeParameter, ElementService.ElementCodeParameter, ElementService.MassParameter, ElementService.MassTextParameter, ElementService.MaterialParameter, ElementService.UnitsParameter }.Where(x => x != without))
                panelType.AddParameter(parameter.ADSK_Name, StorageType.String, string.Empty, parameter.ADSK_Id);
        }
    }
}
