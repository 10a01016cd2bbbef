/*
 * Lists three file formats, valued CSV = 0, EXCEL = 1 and TXT = 2.
 */
namespace VALVANIA.Revit.Share.Services
{
    public enum FileFormat
    {
        CSV,
        EXCEL,
        TXT
    }
}
