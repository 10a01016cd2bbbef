/*
 * Checks that FamilyLoadService loads exactly the two frame families a new document lacks, each
 * with a symbol. After one family is deleted, a later check must load only that family again. The
 * check runs twice after the delete, which also shows that a run finding nothing missing adds
 * nothing.
 */
using Autodesk.Revit.DB;
using VALVANIA.Revit.RaisedFloor.FamilyLoader.Services;
using VALVANIA.Revit.Share.Models;
using System.Linq;
using Xunit;

namespace VALVANIA.Revit.RaisedFloor.Tests
{
    public class FamilyLoadServiceTests
    {
        [Fact]
        public void FamilyLoad_LoadsTheShippedFamiliesMissingFromTheDocumentAndNothingMore()
        {
            var document = new Document();
            var service = new FamilyLoadService(document, new EngDictionary());

            service.CheckProjectAndLoadIfNecessary(false);

            var families = Families(document);
            Assert.Equal(new[] { "VALVANIA_Line", "VALVANIA_Point" }, families.Select(x => x.Name).OrderBy(x => x));
            // Each loaded family has at least one FamilySymbol in the document.
            Assert.All(families, x => Assert.Contains(new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>(), s => s.Family == x));

            // Only the family missing again is loaded; the other keeps its element.
            var line = families.Single(x => x.Name == "VALVANIA_Line");
            TestModel.InTransaction(document, () => document.Delete(families.Single(x => x.Name == "VALVANIA_Point").Id));
            service.CheckProjectAndLoadIfNecessary(false);
            service.CheckProjectAndLoadIfNecessary(false);

            Assert.Equal(2, Families(document).Count);
            // The line family found before the delete is still found after both checks.
            Assert.Contains(line, Families(document));
        }

        private static System.Collections.Generic.List<Family> Families(Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(Family)).Cast<Family>().ToList();
        }
    }
}
