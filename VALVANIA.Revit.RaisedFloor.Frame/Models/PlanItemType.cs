namespace VALVANIA.Revit.RaisedFloor.Frame.Models
{
    /// <summary>
    /// Тип элементов плана.
    /// Опорная схема, схема со вспомогательными элементами.
    /// </summary>
    internal enum PlanItemType
    {
        /// <summary>
        /// Main is the support layout; Help is the layout with secondary elements.
        /// </summary>
        Main,
        Help,
    }
}
