/*
 * Writes tabular rows to a file in one of three formats, with ExportData choosing the path by
 * format. For Excel, CopyStream copies the first embedded resource whose name contains
 * Excel_template to the target file, and EPPlus then fills that workbook's first sheet. For CSV
 * and TXT, it writes semicolon-separated lines in UTF-8.
 */
using VALVANIA.Revit.Share.Models;
using OfficeOpenXml;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace VALVANIA.Revit.Share.Services
{
    internal class ExcelService
    {
        /// <summary>
        /// Метод выгружает данные в файл по полученому пути
        /// </summary>
        /// <param name="filePath">Путь к файлу, включая все расширения</param>
        /// <param name="headers">Заголовки</param>
        /// <param name="dataElements">Список данных в таблице</param>
        /// <param name="fileFormat">Формат в котором будет сохранятся информация</param>
        public string ExportData(string filePath, string[] headers, IList<ExcelLineData> dataElements, FileFormat fileFormat)
        {
            if (fileFormat == FileFormat.EXCEL)
            {
                return ExportToExcel(filePath, headers, dataElements);
            }
            if (fileFormat == FileFormat.CSV)
            {
                // The extension comes from the enum member's name, so a path "report" becomes
                // "report.CSV"; the Excel branch uses the path unchanged.
                filePath += $".{FileFormat.CSV}";
            }
            if (fileFormat == FileFormat.TXT)
            {
                filePath += $".{FileFormat.TXT}";
            }

            // false means overwrite, so any existing file at the path is replaced. Headers go on
            // the first line, IsHeader rows are written like any other, and a null Data gives an
            // empty line.
            using (var editFile = new StreamWriter(filePath, false, Encoding.UTF8))
            {
                editFile.WriteLine(string.Join(";", headers));

                foreach (var item in dataElements)
                {
                    string line = item.Data != null ? string.Join(";", item.Data) : "";
                    editFile.WriteLine(line);
                }
                editFile.Close();
            }

            return filePath;
        }

        private string ExportToExcel(string filePath, string[] headers, IList<ExcelLineData> dataElements)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var resources = assembly.GetManifestResourceNames();
            var resName = resources.FirstOrDefault(x => x.Contains("Excel_template"));
            using (Stream input = assembly.GetManifestResourceStream(resName))
            {
                // File.Create truncates any existing file, so the template copy starts the
                // workbook fresh.
                using (Stream output = File.Create(filePath))
                {
                    try
                    {
                        CopyStream(input, output);
                    }
                    finally
                    {
                        output.Close();
                    }
                }
                input.Close();
            }
            FileInfo fileInfo = new FileInfo(filePath);
            using (ExcelPackage package = new ExcelPackage(fileInfo))
            {
                var sheet = package.Workbook.Worksheets.FirstOrDefault();
                // Output starts at row 3 and each line goes to row 3 + i, so header and data lines
                // keep their list order with no gaps; rows 1 and 2 stay as the template has them.
                int index = 3;
                // Header rows are merged across this many columns, taken from the first line
                // holding more than one value. For example, with 5 values a header at i = 0 spans
                // A3:E3.
                int colCount = dataElements.FirstOrDefault(x => x.Data.Count > 1).Data.Count;

                for (int i = 0; i < dataElements.Count; ++i)
                {
                    var dataLine = dataElements[i];

                    if (dataLine.IsHeader)
                    {
                        sheet.Cells[index + i, 1, index + i, colCount].Merge = true;
                        sheet.Cells[index + i, 1, index + i, colCount].Style.Font.Bold = true;
                        sheet.Cells[index + i, 1].Value = dataLine.Data.FirstOrDefault();
                        continue;
                    }

                    for (int j = 0; j < dataLine.Data.Count(); j++)
                    {
                        // Values are written as their ToString text, so numbers land in the cells
                        // as strings.
                        var cellText = dataLine.Data[j].ToString();
                        sheet.Cells[index + i, 1 + j].Value = cellText;
                    }
                }

                package.SaveAs(fileInfo);
            }
            return filePath;
        }

        /// <summary>
        /// Метод копирует данные из одного потока в другой
        /// </summary>
        /// <param name="input">Откуда берем</param>
        /// <param name="output">Куда копируем</param>
        private void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[8 * 1024];
            int len;
            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, len);
            }
        }
    }
}
