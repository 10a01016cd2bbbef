namespace VALVANIA.Revit.RaisedFloor.Frame.Models
{
    /// <summary>
    /// Тип направления балки.
    /// </summary>
    internal enum BeamDirectionType
    {
        /// <summary>
        /// Values are compared by name, not by number.
        /// </summary>
        Vertical,
        Horizontal
    }
}
