/*
 * Builds the data for a two-tab specification of placed Revit elements. CollectElement gathers
 * qualifying elements from the document, drops those on unchecked levels and wraps them as row
 * objects. It then groups rows that read alike and regroups those groups by symbol name for the
 * detailed tab. It runs once from the constructor and again whenever a level filter's checked
 * action fires. Column titles come from the injected dictionary, and the same strings are the keys
 * of the column comparers, so header text and sort lookup must match.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using VALVANIA.Revit.RaisedFloor.Specification.Models.Comparers;
using VALVANIA.Revit.RaisedFloor.Specification.Models;
using VALVANIA.Revit.Share.Services;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using VALVANIA.Revit.Share.Models;
using System.Diagnostics;
using VALVANIA.Revit.RaisedFloor.Common;

namespace VALVANIA.Revit.RaisedFloor.Specification.ViewModels
{
    internal class SpecificationViewModel : BindableBase
    {
        private List<ElementVM> _allVMElements = new List<ElementVM>();
        private double _allVMElementsGrouped_ReservePercent;
        private List<ElementGroupVM> _allVMElementsGrouped = new List<ElementGroupVM>();
        private List<CommonGroupVM> _groupsVMElements = new List<CommonGroupVM>();
        private List<LevelFilterVM> _levelsFilters;
        private TabItem _selectedTab;

        private UIDocument _uidoc;
        private List<Element> _allPlacedElements;        
        private CommonViewService _viewService;
        /// <summary>
        /// Keyed by the localized column title, not the property name, so a clicked header's text
        /// finds its comparer directly; Reserve has no entry, so a click on that column finds no
        /// comparer.
        /// </summary>
        private Dictionary<string, ElementGroupVM_Compare> _compares = new Dictionary<string, ElementGroupVM_Compare>();
        private IDictionaryForSpecification _dictionaryForViews;
        /// <summary>
        /// One direction is shared by all columns and flipped after each successful lookup.
        /// </summary>
        private CompareDirection _compareDirection;

        public string CommonTable => _dictionaryForViews.CommonTable;
        public string DetailedTable => _dictionaryForViews.DetailedTable;
        public string Btn_Update => _dictionaryForViews.Btn_Update;
        public string Btn_Excel => _dictionaryForViews.Btn_Excel;
        public string Number => _dictionaryForViews.Number;
        public string VendorCode => _dictionaryForViews.VendorCode;
        public string Name => _dictionaryForViews.Name;
        public string Units => _dictionaryForViews.Units;
        public string Mass => _dictionaryForViews.Mass;
        public string Notes => _dictionaryForViews.Notes;
        public string Count => _dictionaryForViews.Count;
        public string SymbolName => _dictionaryForViews.Symbol;
        public string Reserve => _dictionaryForViews.Reserve;
        public List<ElementVM> AllVMElements { get => _allVMElements; set => SetProperty(ref _allVMElements, value); }

        /// <summary>
        /// Pushes one percentage to every group on the common tab and notifies on every set, even
        /// when the value is unchanged. The groups in GroupsVMElements are the same objects, so
        /// this also changes what the detailed tab shows.
        /// </summary>
        public double AllVMElementsGrouped_ReservePercent
        {
            get => _allVMElementsGrouped_ReservePercent;
            set
            {
                _allVMElementsGrouped_ReservePercent = value;
                AllVMElementsGrouped.ForEach(x => x.ReservePercent = _allVMElementsGrouped_ReservePercent);
                RaisePropertyChanged();
            }
        }
        public List<ElementGroupVM> AllVMElementsGrouped { get => _allVMElementsGrouped; set => SetProperty(ref _allVMElementsGrouped, value); }
        public List<CommonGroupVM> GroupsVMElements { get => _groupsVMElements; set => SetProperty(ref _groupsVMElements, value); }

        public List<LevelFilterVM> LevelFilters { get => _levelsFilters; set => SetProperty(ref _levelsFilters, value); }
        public TabItem SelectedTab { get => _selectedTab; set => SetProperty(ref _selectedTab, value); }
        public DelegateCommand ExportToExcelCommand { get; private set; }
        public DelegateCommand<(DataGrid datagrid, string prop)?> CompareGroupsByPropCommand { get; private set; }

        public SpecificationViewModel(UIDocument uidoc, IDictionaryForSpecification dictionaryForViews)
        {
            ExportToExcelCommand = new DelegateCommand(ExportToExcel);
            CompareGroupsByPropCommand = new DelegateCommand<(DataGrid datagrid, string prop)?>(CompareGroupsByProp);
            _dictionaryForViews = dictionaryForViews;

            // These lines read the title properties, which need _dictionaryForViews from the line
            // above. Dictionary.Add throws on a duplicate key, so all these localized titles must
            // differ or construction fails.
            _compares.Add(Number, new ElementGroupVM_Compare(nameof(ElementGroupVM.Number)));
            _compares.Add(VendorCode, new ElementGroupVM_Compare(nameof(ElementGroupVM.VendorCode)));
            _compares.Add(Name, new ElementGroupVM_Compare(nameof(ElementGroupVM.Name)));
            _compares.Add(Units, new ElementGroupVM_Compare(nameof(ElementGroupVM.Units)));
            _compares.Add(Mass, new ElementGroupVM_Compare(nameof(ElementGroupVM.Mass)));
            _compares.Add(Notes, new ElementGroupVM_Compare(nameof(ElementGroupVM.Notes)));
            _compares.Add(Count, new ElementGroupVM_Compare(nameof(ElementGroupVM.Count)));
            _compares.Add(SymbolName, new ElementGroupVM_Compare(nameof(ElementGroupVM.SymbolName)));
            _viewService = new CommonViewService();
            _uidoc = uidoc;

            // One filter entry is made per Level in the document.
            LevelFilters = [.. new FilteredElementCollector(_uidoc.Document) //Level filter 
                           .OfClass(typeof(Level))
                           .Cast<Level>()
                           .Select(x => new LevelFilterVM(x))];
            // Each toggle of a level filter rebuilds every collection from scratch.
            LevelFilters.ForEach(x => x.CheckedAction += CollectElement);
            // This initial build comes after LevelFilters is set because CollectElement reads the
            // filters.
            CollectElement();
        }
        private void ExportToExcel()
        {
            // The selected tab decides which table is written, so export stops without one.
            if (SelectedTab is null) return; // Tabs

            var filePath = _viewService.GetFileFromDialog();

            // A cancelled or empty dialog result ends export before anything is built.
            if (string.IsNullOrEmpty(filePath)) return;
            var excelManager = new ExcelService();
            // Six headers match six cells per row; the first cell holds the running row number,
            // not element data.
            var headers = new string[] { ElementService.NumberParameter.Name,
                                                ElementService.VendorCodeParameter.Name,
                                                ElementService.NameParameter.Name,
                                                ElementService.CountParameter.Name,   //hardcoded parameters because of multiple tabs with few fixed parameters            
                                                ElementService.UnitsParameter.Name,
                                                ElementService.MassParameter.Name };
            var table = new List<ExcelLineData>();
            // Shared by both branches; on the detailed tab it keeps counting across groups, so
            // groups of 2 and 3 rows give a key line, 1, 2, a key line, 3, 4, 5.
            var count = 0; //ordering number
            if (SelectedTab.Header.ToString() == CommonTable)
            {
                // The collection expression enumerates at once, so ++count numbers the rows in
                // list order.
                table = [.. AllVMElementsGrouped.Select(x =>
                 new ExcelLineData(false, new List<object>() {++count,
                                                              x.VendorCode,
                                                              x.Name,
                                                              x.Count,
                                                              x.Units,
                                                              x.Mass}))];
            }
            else if (SelectedTab.Header.ToString() == DetailedTable)
            {
                foreach (var group in GroupsVMElements)
                {
                    // The true flag marks a group key line, which carries the key as its only
                    // cell.
                    table.Add(new ExcelLineData(true, [group.Key]));
                    table.AddRange(group.Elements.Select(x =>
                        new ExcelLineData(false, new List<object>() {++count,
                                                                    x.VendorCode,
                                                                    x.Name,
                                                                    x.Count,
                                                                    x.Units,
                                                                    x.Mass})));
                }
            }
            // Any other tab header leaves the table empty, so no file is written or opened.
            if (table.Any())
            {
                excelManager.ExportData(filePath, headers, table, FileFormat.EXCEL); //filling table and open file
                // UseShellExecute hands the file to whatever program the system associates with
                // its extension.
                Process.Start(new ProcessStartInfo { FileName = filePath, UseShellExecute = true });
            }
        }
        /// <summary>
        /// Any exception aborts the rebuild and is shown as a message; properties assigned before
        /// the failure keep their new values and the later ones keep their old values.
        /// </summary>
        private void CollectElement() //Level filter 
        {
            try
            {
                var familiesNames = _viewService.GetFamiliesNames();
                // Only instances are scanned; each must resolve to an ElementType and have a name
                // other than the two frame families.
                _allPlacedElements = [..new FilteredElementCollector(_uidoc.Document)
                                           .WhereElementIsNotElementType()
                                           .ToElements()
                                           .Where(el =>
                                           {
                                                if (_uidoc.Document.GetElement(el.GetTypeId()) is ElementType elType
                                                    && el.Name != ElementService.FramePointFamilyName
                                                    && el.Name != ElementService.FrameLineFamilyName)
                                                {
                                                    // A panel whose type name starts with the prefix is
                                                    // kept only with a nonzero computed host area; such
                                                    // a panel with zero area is dropped without the
                                                    // family-name check.
                                                    if (elType is PanelType && elType.Name.StartsWith(ElementService.PrefixName))
                                                    {
                                                        if (el.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble() != default(double)) return true;
                                                    }
                                                    else if (familiesNames.Contains(elType.FamilyName)) return true;
                                                }                                                    
                                                return false;
                                            })];
                // Elements on unchecked levels are removed; an element whose LevelId matches no
                // level, such as one with no level, stays.
                foreach(var levelFilter in LevelFilters.Where(x => x.IsChecked == false))
                {
                    _allPlacedElements.RemoveAll(x => x.LevelId == levelFilter.Level.Id);
                }
                // Every kept element gets one row built with false.
                AllVMElements = [.. _allPlacedElements.Select(x => new ElementVM(x, false))];
                // Rack elements are already in the kept list, so each ends up with a second row
                // built with true; this query is lazy and runs at the Concat below.
                var rackElements = _allPlacedElements.ToList().Where(el =>
                {
                    if (_uidoc.Document.GetElement(el.GetTypeId()) is ElementType elType
                        && elType.FamilyName.StartsWith(ElementService.RackFamilyPrefix)) return true;
                    else return false;
                }).Select(x => new ElementVM(x, true));
                AllVMElements = [.. AllVMElements.Concat(rackElements)];
                // Elements are grouped by the text of each column they show, so only elements
                // that read alike in every column share a group.
                var groupsEls = AllVMElements.GroupBy(x => (x.SymbolName, x.Number.Value, x.VendorCode.Value, x.Name.Value, x.Units.Value, x.Mass.Value, x.Notes.Value));
                var groups = new List<ElementGroupVM>();
                foreach (var group in groupsEls)
                {
                    groups.Add(new ElementGroupVM(group.ToList())); //new type for data binding
                }
                AllVMElementsGrouped = groups;
                // Regrouping reuses the same ElementGroupVM instances, so both tabs show shared
                // objects; GroupBy orders the keys by first appearance.
                var groupsByTypes = AllVMElementsGrouped.GroupBy(x => x.SymbolName);
                var groupByTypes = new List<CommonGroupVM>();
                foreach (var group in groupsByTypes)
                {
                    groupByTypes.Add(new CommonGroupVM(group.ToList(), group.Key));
                }
                GroupsVMElements = groupByTypes;
            }
            catch (Exception ex) { _viewService.ShowMessage(ex.Message); }
        }

        /// <summary>
        /// Sorts the grid's own list in place by the column whose header text was passed.
        /// </summary>
        private void CompareGroupsByProp((DataGrid datagrid, string prop)? props)
        {            
            if(props != null)
            {
                // The header text is the lookup key; a title with no comparer leaves both the list
                // and the direction unchanged.
                if(_compares.TryGetValue(props?.prop, out var comparer))
                {
                    // The current direction is applied before it is flipped, so a second click on
                    // one column reverses its order; with one shared flag, sorting Name then Mass
                    // gives Mass the opposite direction to Name.
                    comparer.SetDirection(_compareDirection);
                    (props?.datagrid.ItemsSource as List<ElementGroupVM>)?.Sort(comparer);
                    // List<T> raises no change events, so the grid must be told to redraw its
                    // items.
                    props?.datagrid?.Items.Refresh();
                    _compareDirection = _compareDirection == CompareDirection.Up ? CompareDirection.Down : CompareDirection.Up;
                }
            }
        }
    }
}
