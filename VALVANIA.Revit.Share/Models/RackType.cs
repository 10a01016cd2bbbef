namespace VALVANIA.Revit.Share.Models
{
    /// <summary>
    /// Values are implicit: STF is 0, STD is 1 and Common is 2.
    /// </summary>
    internal enum RackType
    {
        /// <summary>
        /// Стойка СТФ
        /// </summary>
        STF,
        /// <summary>
        /// Стойка СТД
        /// </summary>
        STD,
        Common
    }
}
