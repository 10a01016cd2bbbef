/*
 * Sends one section title and two data rows with six captions through ExcelService, once as a
 * workbook and once as CSV, then reads the file back to check its layout. In the workbook, row 1
 * holds the captions and row 2 the column numbers 1 to 6. Row 3 holds the title merged across all
 * six columns, and the data rows follow. The CSV holds captions, title and rows, with values
 * separated by semicolons. Each test writes to a random temporary path and deletes the file at the
 * end.
 */
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Services;
using OfficeOpenXml;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace VALVANIA.Revit.RaisedFloor.Tests
{
    public class ExcelServiceTests
    {
        private static readonly string[] Headers = { "Позиция", "Артикул", "Наименование", "Количество", "Единица измерения", "Масса" };

        /// <summary>
        /// The first argument true marks a section title line, which carries a single value. Lines
        /// with false carry one value per column. The values mix ints, doubles and strings, so each
        /// must come out as its text.
        /// </summary>
        private static List<ExcelLineData> Table() => new List<ExcelLineData>
        {
            new ExcelLineData(true, new List<object> { "STD-700" }),
            new ExcelLineData(false, new List<object> { 1, "R-700", "Стойка", 4, "шт.", "1.2" }),
            new ExcelLineData(false, new List<object> { 2, "B-600", "Балка", 2.5, "м", "0.8" }),
        };

        [Fact]
        public void ExcelExport_WritesSectionTitleMergedAndRowsUnderTheTemplateCaptions()
        {
            var filePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");

            // ExportData returns the path it actually wrote, which is compared with the path asked
            // for.
            var written = new ExcelService().ExportData(filePath, Headers, Table(), FileFormat.EXCEL);

            Assert.Equal(filePath, written);
            using (var package = new ExcelPackage(new FileInfo(filePath)))
            {
                var sheet = package.Workbook.Worksheets.First();
                for (int i = 0; i < Headers.Length; i++)
                {
                    Assert.Equal(Headers[i], sheet.Cells[1, i + 1].Text);
                    Assert.Equal((i + 1).ToString(), sheet.Cells[2, i + 1].Text);
                }
                Assert.Equal("STD-700", sheet.Cells[3, 1].Text);
                // The title is in column A and merged over A3:F3, one cell per caption.
                Assert.True(sheet.Cells[3, 1].Merge);
                Assert.Contains("A3:F3", sheet.MergedCells);
                Assert.Equal(new[] { "1", "R-700", "Стойка", "4", "шт.", "1.2" }, Row(sheet, 4));
                Assert.Equal(new[] { "2", "B-600", "Балка", "2.5", "м", "0.8" }, Row(sheet, 5));
            }
            File.Delete(filePath);
        }

        [Fact]
        public void CsvExport_AppendsItsExtensionAndWritesHeadersAndRowsBySemicolons()
        {
            var filePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            var written = new ExcelService().ExportData(filePath, Headers, Table(), FileFormat.CSV);

            // CSV export adds the upper-case extension to the given path, so the returned path,
            // not filePath, is the one to read and delete.
            Assert.Equal(filePath + ".CSV", written);
            Assert.Equal(new[]
            {
                "Позиция;Артикул;Наименование;Количество;Единица измерения;Масса",
                "STD-700",
                "1;R-700;Стойка;4;шт.;1.2",
                "2;B-600;Балка;2.5;м;0.8",
            }, File.ReadAllLines(written));
            File.Delete(written);
        }

        /// <summary>
        /// Reads the six cells of a row as displayed text, so numbers compare as strings such as
        /// "2.5".
        /// </summary>
        private static string[] Row(ExcelWorksheet sheet, int row)
        {
            var result = new string[6];
            for (int j = 0; j < 6; j++)
                result[j] = sheet.Cells[row, j + 1].Text;
            return result;
        }
    }
}
