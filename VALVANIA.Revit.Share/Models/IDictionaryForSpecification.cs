/*
 * Declares the captions for the specification tables: a common table, a detailed table, their
 * column headers, and the update and export buttons. Unlike the other dictionary interfaces, it
 * does not inherit IDictionaryCommon.
 */
namespace VALVANIA.Revit.Share.Models
{
    internal interface IDictionaryForSpecification
    {
        string CommonTable { get; }
        string DetailedTable { get; }
        string Number { get; }
        string VendorCode { get; }
        string Name { get; }
        string Units { get; }
        string Mass { get; }
        string Notes { get; }
        string Count { get; }
        string Symbol { get; }
        string Reserve { get; }
        string Btn_Update { get; }
        string Btn_Excel { get; }

    }
}
