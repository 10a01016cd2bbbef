/*
 * Once loaded, the page copies localized column titles from its view model into resources and
 * header text blocks, and it routes DataGrid sort clicks to the view model's sort command.
 */
using VALVANIA.Revit.RaisedFloor.Specification.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace VALVANIA.Revit.RaisedFloor.Specification.Views
{
    public partial class SpecificationPage : Page
    {
        public SpecificationPage()
        {
            InitializeComponent();
            // DataContext must be a SpecificationViewModel by the time the page loads, or vm is
            // null and the first access throws.
            Loaded += (s, e) =>
            {
                var vm = DataContext as SpecificationViewModel;
                ItemsSourceForSeparated.Resources["SymbolNameView"] = vm.SymbolName;
                ItemsSourceForSeparated.Resources["NumberView"] = vm.Number;
                ItemsSourceForSeparated.Resources["VendorCodeView"] = vm.VendorCode;
                ItemsSourceForSeparated.Resources["NameView"] = vm.Name;
                ItemsSourceForSeparated.Resources["CountView"] = vm.Count;
                ItemsSourceForSeparated.Resources["UnitsView"] = vm.Units;
                ItemsSourceForSeparated.Resources["MassView"] = vm.Mass;
                ItemsSourceForSeparated.Resources["NotesView"] = vm.Notes;
                ItemsSourceForSeparated.Resources["ReserveView"] = vm.Reserve;

                headerSymbolNameView.Text = vm.SymbolName;
                headerNumberView.Text = vm.Number;
                headerVendorCodeView.Text = vm.VendorCode;
                headerNameView.Text = vm.Name;
                headerCountView.Text = vm.Count;
                headerUnitsView.Text = vm.Units;
                headerMassView.Text = vm.Mass;
                headerNotesView.Text = vm.Notes;
            };
        }

        private void groupsVMElements_Sorting(object sender, DataGridSortingEventArgs e)
        {
            // The header must be a TextBlock whose text equals a localized title, because that
            // text is the comparer key. e.Handled stays false, so the DataGrid's own sort still
            // runs after this handler.
            var prop = (e.Column.Header as TextBlock).Text;
            (DataContext as SpecificationViewModel).CompareGroupsByPropCommand?.Execute((sender as DataGrid, prop));
        }
    }
}
