using System.Windows.Controls;

namespace VALVANIA.Revit.RaisedFloor.Frame.Views
{
    /// <summary>
    /// Страница с полем плана и индикатором выполнения.
    /// </summary>
    public partial class PlaceElementsPage : Page
    {
        /// <summary>
        /// Exposes the plan grid; it is null until InitializeComponent has created the named
        /// elements.
        /// </summary>
        public Grid ViewPlane { get; private set; }

        public PlaceElementsPage()
        {
            InitializeComponent();
            ViewPlane = viewPlane;
        }
    }
}
