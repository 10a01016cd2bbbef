namespace VALVANIA.Revit.RaisedFloor.Frame.Models
{
    /// <summary>
    /// Тип базы для расчета
    /// высоты стоек.
    /// </summary>
    internal enum RackBindingType
    {
        /// <summary>
        /// Selects the base that rack height is measured from.
        /// </summary>
        Level,
        Slab,
        Floor
    }
}
