/*
 * Backs the page that places racks, beams and a floor over a selected frame assembly. A frame
 * comes either from the current Revit selection when SetWindow runs, or from an interactive pick.
 * Selecting a frame caches its curves, points and rack height, redraws a scaled plan preview, and
 * narrows the rack types to those whose height range covers the frame height. Selection setters
 * and direction flags feed CheckIsReadyToBuild, which drives IsReadyToBuild. CreateElements
 * resolves space, level and offset, then hands everything to the PlaceElementsHandler with
 * AfterCreation as the callback that re-enables the controls.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.RaisedFloor.Common.Models;
using VALVANIA.Revit.RaisedFloor.Common.Models.Filters;
using VALVANIA.Revit.RaisedFloor.Frame.Commands;
using VALVANIA.Revit.RaisedFloor.Frame.Models;
using VALVANIA.Revit.RaisedFloor.Frame.Services;
using VALVANIA.Revit.RaisedFloor.Frame.Views;
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Services;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace VALVANIA.Revit.RaisedFloor.Frame.ViewModels
{
    internal class PlaceElementsViewModel : BindableBase
    {
        private bool _isReadyToSelect = true;
        
        private List<FramePlaneLine> _selectedFramePlaneLines = new List<FramePlaneLine>();
        private bool _isHorizontalBeamDirection;
        private bool _isVerticalBeamDirection;
        private FamilySymbol _selectedRackType;
        private List<FamilySymbol> _allRackTypes;
        private FamilySymbol _selectedBeamType;
        private List<RoofType> _allFloorTypes;
        private RoofType _selectedFloorType;
        private List<FamilySymbol> _allBeamTypes;
        private BitmapImage _symbolImage;
        private AssemblyInstance _selectedFrame;
        private bool _isReadyToBuild;
        private List<Curve> _curves;
        private List<XYZ> _points;
        private double _heightForRack;
        private readonly UIDocument _uidoc;
        private readonly ISelectionFilter _assemblyFilter;
        private Window _mainWindow;
        private PlaceElementsPage _page;
        private readonly AssemblyFrameService _assemblyFrameService;
        private readonly CommonViewService _viewService;
        private readonly RackService _rackService;
        public ModelNameType<BeamDirectionType> HorizontalBeamDirection { get; private set; }
        /// <summary>
        /// Only this setter keeps the two direction flags opposite. Setting IsVerticalBeamDirection
        /// directly leaves the horizontal flag unchanged.
        /// </summary>
        public bool IsHorizontalBeamDirection
        {
            get => _isHorizontalBeamDirection;
            set
            {
                _isHorizontalBeamDirection = value;
                // Goes through the vertical property so the preview highlight and readiness are
                // refreshed as well.
                IsVerticalBeamDirection = !_isHorizontalBeamDirection;
                ShowUserDirectionChoose();
                CheckIsReadyToBuild();
                RaisePropertyChanged();
            }
        }
        public ModelNameType<BeamDirectionType> VerticalBeamDirection { get; private set; }
        public bool IsVerticalBeamDirection
        {
            get => _isVerticalBeamDirection;
            set
            {
                _isVerticalBeamDirection = value;
                ShowUserDirectionChoose();
                CheckIsReadyToBuild();
                RaisePropertyChanged();
            }
        }
        public FamilySymbol SelectedRackType
        {
            get { return _selectedRackType; }
            set
            {
                _selectedRackType = value;
                if (_selectedRackType != null)
                {
                    // The preview image is rendered at 1000 by 1000. A null selection keeps the
                    // previous image.
                    SymbolImage = ElementService.GetImageFromSymbol(_selectedRackType, 1000, 1000);
                }
                CheckIsReadyToBuild();
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Source of every localized label exposed by the string properties below, and of the
        /// direction names and messages.
        /// </summary>
        private IDictionaryForPlaceElements _dictionaryForPlaceFrame;
        public string BeamDirectionView => _dictionaryForPlaceFrame.View_BeamDirection;
        public string RackTypeView => _dictionaryForPlaceFrame.View_RackType;
        public string BeamTypeView => _dictionaryForPlaceFrame.View_BeamType;
        public string FloorTypeView => _dictionaryForPlaceFrame.View_FloorType;
        public string Controls => _dictionaryForPlaceFrame.Controls;
        public string MainBeamDirectionView => _dictionaryForPlaceFrame.View_MainBeamDirection;
        public string MaterialView => _dictionaryForPlaceFrame.View_Material;
        public string Btn_SelectFrame => _dictionaryForPlaceFrame.Btn_SelectFrame;
        public string Btn_Create => _dictionaryForPlaceFrame.Btn_Create;
        public List<FamilySymbol> AllRackTypes
        {
            get { return _allRackTypes; }
            set
            {
                _allRackTypes = value;
                RaisePropertyChanged();
            }
        }
        private PlaceElementsHandler _handler;
        public FamilySymbol SelectedBeamType
        {
            get { return _selectedBeamType; }
            set
            {
                _selectedBeamType = value;
                CheckIsReadyToBuild();
                RaisePropertyChanged();
            }
        }
        public List<RoofType> AllFloorTypes
        {
            get { return _allFloorTypes; }
            set
            {
                _allFloorTypes = value;
                RaisePropertyChanged();
            }
        }
        public RoofType SelectedFloorType
        {
            get { return _selectedFloorType; }
            set
            {
                _selectedFloorType = value;
                CheckIsReadyToBuild();
                RaisePropertyChanged();
            }
        }
        public List<FamilySymbol> AllBeamTypes
        {
            get { return _allBeamTypes; }
            set
            {
                _allBeamTypes = value;
                RaisePropertyChanged();
            }
        }
        public BitmapImage SymbolImage
        {
            get { return _symbolImage; }
            private set
            {
                _symbolImage = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Only SelectFrame assigns this, and each change re-evaluates IsReadyToBuild.
        /// </summary>
        public AssemblyInstance SelectedFrame
        {
            get { return _selectedFrame; }
            private set
            {
                _selectedFrame = value;
                CheckIsReadyToBuild();
                RaisePropertyChanged();
            }
        }
        public bool IsReadyToSelect
        {
            get { return _isReadyToSelect; }
            set
            {
                _isReadyToSelect = value;
                RaisePropertyChanged();
            }
        }
        public bool IsReadyToBuild
        {
            get { return _isReadyToBuild; }
            set
            {
                _isReadyToBuild = value;
                RaisePropertyChanged();
            }
        }
        public DelegateCommand SelectFrameCommand { get; private set; }
        public DelegateCommand CreateElementsCommand { get; private set; }

        public PlaceElementsViewModel(UIDocument uidoc, PlaceElementsHandler handler, IDictionaryForPlaceElements dictionaryForPlaceFrame)
        {
            _uidoc = uidoc;
            _handler = handler;
            _dictionaryForPlaceFrame = dictionaryForPlaceFrame;
            _assemblyFrameService = new AssemblyFrameService(_uidoc.Document);
            _viewService = new CommonViewService();
            _assemblyFilter = new AssemblyInstanceSelectionFilter();
            _rackService = new RackService();
            HorizontalBeamDirection = new ModelNameType<BeamDirectionType>(BeamDirectionType.Horizontal, _dictionaryForPlaceFrame.Horizontal);
            VerticalBeamDirection = new ModelNameType<BeamDirectionType>(BeamDirectionType.Vertical, _dictionaryForPlaceFrame.Vertical);
            // No frame is selected yet, so this loads the full, unfiltered rack list.
            CollectRackTypes();

            AllBeamTypes = ElementService.GetAllBeamSymbols(_uidoc.Document).ToList();
            AllFloorTypes = ElementService.GetAllRaisedFloorAsRoofSymbols(_uidoc.Document).ToList();

            SelectFrameCommand = new DelegateCommand(SelectFrameMethodForCommand);
            CreateElementsCommand = new DelegateCommand(CreateElements);

            // The lists and commands are set before these defaults because each setter calls
            // CheckIsReadyToBuild, which reads the other selections. An empty list leaves its
            // selection null and IsReadyToBuild false.
            SelectedRackType = AllRackTypes.FirstOrDefault();
            SelectedBeamType = AllBeamTypes.FirstOrDefault();
            SelectedFloorType = AllFloorTypes.FirstOrDefault();
            // This also sets the vertical flag to false. The preview line list is still empty
            // here, so nothing is highlighted yet.
            IsHorizontalBeamDirection = true;

        }

        /// <summary>
        /// Must run before CreateElements, because AfterCreation and the handler use the page's
        /// progress bar. Only the first selected assembly whose name starts with ElementAssemblyId
        /// is preselected, and the rest are ignored.
        /// </summary>
        public void SetWindow(Window mainWindow, PlaceElementsPage page)
        {
            _mainWindow = mainWindow;
            _page = page;
            var elementIds = _uidoc.Selection.GetElementIds();
            if (elementIds.Any())
            {
                foreach (var id in elementIds)
                {
                    var elem = _uidoc.Document.GetElement(id);
                    if (elem is AssemblyInstance && elem.Name.StartsWith(ElementService.ElementAssemblyId))
                    {
                        SelectFrame(elem as AssemblyInstance);
                        // Runs after SelectFrame because rack filtering needs SelectedFrame to be
                        // set.
                        CollectRackTypes();
                        return;
                    }   
                }
            }

        }

        private void SelectFrameMethodForCommand()
        {
            ElementId elementId = null;
            try
            {
                 // PickObject throws when the user cancels the pick. The catch then restores focus
                 // and keeps the previous frame.
                 elementId = _uidoc.Selection.PickObject(ObjectType.Element, _assemblyFilter).ElementId;
            }
            catch
            {
                _mainWindow?.Focus();
                return;
            }

            try
            {
                var selectedFrame = _uidoc.Document.GetElement(elementId) as AssemblyInstance;
                SelectFrame(selectedFrame);
                CollectRackTypes();
            }
            finally
            {
                // Focus returns to the window even if loading the picked frame throws.
                _mainWindow?.Focus();
            }
        }

        /// <summary>
        /// Reloads all rack symbols. With a frame selected, the frame height is scaled by
        /// FootUnitsConverterValue, only covering types are kept, and the first is selected. With
        /// no frame, the current selection stays as it is.
        /// </summary>
        private void CollectRackTypes()
        {
            AllRackTypes = ElementService.GetAllRackSymbols(_uidoc.Document).ToList();
            if (SelectedFrame != null)
            {
                var heightFloor = _assemblyFrameService.GetHeightFromAssembly(SelectedFrame)*ElementService.FootUnitsConverterValue;
                AllRackTypes = AllRackTypes.Where(x => RackFilterByHeight(x.Name, heightFloor)).ToList();
                if (AllRackTypes == null) AllRackTypes = new List<FamilySymbol>();
                SelectedRackType = AllRackTypes?.FirstOrDefault();
            }
        }

        private bool RackFilterByHeight(string rackTypeName, double frameHeight)
        {
            var rackType = _rackService.GetRackTypeByName(rackTypeName);
            var rackHeights = _rackService.RackHeightsByType[rackType];
            // The first entry is treated as the lower bound and the last as the upper bound, both
            // inclusive. For bounds 300 and 600, a frame height of 450 is kept, and 600 is kept
            // too, while 650 is dropped.
            return rackHeights.FirstOrDefault() <= frameHeight && rackHeights.LastOrDefault() >= frameHeight;
        }

        private void SelectFrame(AssemblyInstance assemblyInstance)
        {
            // The frame is set first because ShowFramePreview reads its bounding box.
            SelectedFrame = assemblyInstance;
            (_curves , _points, _heightForRack) = _assemblyFrameService.GetFrameElementsFromFrameAssembly(assemblyInstance);
            ShowFramePreview(_curves);
            // The freshly built preview lines get the current direction highlight.
            ShowUserDirectionChoose();
        }

        private void ShowFramePreview(List<Curve> curves)
        {
            // Before SetWindow the page is null, so lines are still collected for highlighting but
            // nothing is drawn.
            _page?.ViewPlane.Children?.Clear();
            _selectedFramePlaneLines?.Clear();
            var framePoints = SelectedFrame.get_BoundingBox(_uidoc.ActiveView);
            foreach (var line in curves)
            {
                // The scale maps the frame's bounding-box X extent onto the window width. For
                // example, a width of 800 over a box 40 units wide gives 20 per unit.
                var framePlaneLine = new FramePlaneLine(framePoints.Min, framePoints.Max, line, ViewService.MainWindowWidth / (framePoints.Max - framePoints.Min).X);
                _selectedFramePlaneLines.Add(framePlaneLine);
                _page?.ViewPlane.Children.Add(framePlaneLine.PolygonView);
            }
        }

        private void ShowUserDirectionChoose()
        {
            // Lines along the chosen direction are marked selected. Lines of any other type are
            // left unchanged.
            foreach (var frameLine in _selectedFramePlaneLines)
            {
                if (frameLine.Type == PlaneLineType.Horizontal)
                {
                    frameLine.IsSelected = IsHorizontalBeamDirection;
                }

                if (frameLine.Type == PlaneLineType.Vertical)
                {
                    frameLine.IsSelected = IsVerticalBeamDirection;
                }
            }
        }

        private void CreateElements()
        {
            // A frame deleted since it was selected makes the command stop without a message.
            if (!SelectedFrame.IsValidObject) return;
            // Both buttons stay disabled until AfterCreation runs, either directly on an early
            // exit or as the handler's callback after the build.
            IsReadyToBuild = IsReadyToSelect = false;
            try
            {
                if (ElementService.IsAlreadyBuildFrame(SelectedFrame))
                {
                    _viewService.ShowMessage(SelectedFrame.Name + " " + _dictionaryForPlaceFrame.View_AlreadyBuild);
                    AfterCreation();
                    return;
                }
                // Space, level and offset are resolved now, at build time, while curves and points
                // come from selection time.
                var space = _assemblyFrameService.GetSpaceFromAssembly(_selectedFrame);
                var level = _assemblyFrameService.GetLevelFromSpace(space);
                var offset = _assemblyFrameService.GetOffsetFromRackPoint(_selectedFrame);

                if (SelectedRackType != null && SelectedBeamType != null)
                {
                    _handler.Raise((_curves, _points), space, SelectedFrame, _uidoc.Document, SelectedRackType, SelectedBeamType, level, SelectedFloorType, _dictionaryForPlaceFrame, _heightForRack, offset, IsHorizontalBeamDirection, _page.progressBar, AfterCreation);
                }
                else
                {
                    // Controls are re-enabled before the message is shown.
                    AfterCreation();
                    _viewService.ShowMessage(_dictionaryForPlaceFrame.View_CheckRack_and_Beam_type);
                }
            }
            catch (Exception e)
            {
                AfterCreation();
                _viewService.ShowMessage(e.Message); 
            }
        }

        private void AfterCreation()
        {
            // Re-enables building unconditionally, without going through CheckIsReadyToBuild.
            IsReadyToBuild = IsReadyToSelect = true;
            // Requires _page, so SetWindow must have run first.
            _page.progressBar.Visibility = Visibility.Hidden;
        }

        private void CheckIsReadyToBuild()
        {
            // The beam type is not part of this check, so a missing beam type only surfaces as a
            // message when CreateElements runs.
            if (SelectedFrame != null && SelectedRackType != null && SelectedFloorType != null && (IsHorizontalBeamDirection || IsVerticalBeamDirection))
            {
                IsReadyToBuild = true;
            }
            else
            {
                IsReadyToBuild = false;
            }
        }
    }
}
