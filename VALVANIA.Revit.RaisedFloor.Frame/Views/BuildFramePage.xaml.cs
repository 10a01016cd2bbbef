/*
 * Exposes the XAML grid named viewPlane through the read-only ViewPlane property, so other code
 * can draw plan shapes into it.
 */
using System.Windows.Controls;

namespace VALVANIA.Revit.RaisedFloor.Frame.Views
{
    /// <summary>
    /// Логика взаимодействия для BuildFramePage.xaml
    /// </summary>
    public partial class BuildFramePage : Page
    {
        public Grid ViewPlane { get; private set; }

        public BuildFramePage()
        {
            InitializeComponent();
            ViewPlane = viewPlane;
        }
    }
}
