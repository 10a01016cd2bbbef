namespace VALVANIA.Revit.RaisedFloor.Frame.Models
{
    /// <summary>
    /// Тип модельных кривых.
    /// Вертикальная, горизонтальная, поперечная.
    /// </summary>
    internal enum PlaneLineType
    {
        /// <summary>
        /// Cross marks lines that are neither vertical nor horizontal.
        /// </summary>
        Vertical,
        Horizontal,
        Cross,
    }
}
