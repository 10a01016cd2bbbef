/*
 * Defines the interface-language choice and the fixed names that are shown on the Revit ribbon.
 * Because the ProjectsConstNames members are const, their values are copied into every place that
 * reads them, so a changed value reaches other assemblies only after those assemblies are rebuilt.
 */
namespace VALVANIA.Revit.Share.Models
{
    /// <summary>
    /// RUS is 0 and ENG is 1, so default(LanguageType) is RUS.
    /// </summary>
    internal enum LanguageType
    {
        /// <summary>
        /// Русский
        /// </summary>
        RUS,
        /// <summary>
        /// Английский
        /// </summary>
        ENG
    }
    /// <summary>
    /// Имена проектов, для отображения на ленте Revit
    /// </summary>
    internal static class ProjectsConstNames
    {
        public const string Main                = "VALVANIA.Revit.RaisedFloor";
        public const string FamilyLoader        = "VALVANIA.Revit.RaisedFloor.FamilyLoader";
        public const string Frame               = "VALVANIA.Revit.RaisedFloor.Frame";
        public const string Specification       = "VALVANIA.Revit.RaisedFloor.Specification";
        public const string Common              = "VALVANIA.Revit.RaisedFloor.Common";
        public const string Share               = "VALVANIA.Revit.Share";
        /// <summary>
        /// Manual is a PDF file name rather than a project name, and TabName is display text that
        /// contains spaces, unlike the dotted names above it.
        /// </summary>
        public const string Manual              = "VALVANIA_RaisedFloor_Manual.pdf";
        public const string TabName             = "VALVANIA Raised floor";
    }
}
