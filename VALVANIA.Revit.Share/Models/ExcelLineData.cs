/*
 * One row handed to ExcelService: Data holds the cell values, and IsHeader marks a section heading
 * that the Excel output merges and bolds.
 */
using System.Collections.Generic;

namespace VALVANIA.Revit.Share.Models
{
    internal class ExcelLineData
    {
        public bool IsHeader { get; private set; }

        public IList<object> Data { get; set; }

        public ExcelLineData (bool isHeader, IList<object> data)
        {
            IsHeader = isHeader;
            Data = data;
        }
    }
}
