/*
 * Lets the user lay out a raised-floor frame over a selected Revit space in a WPF preview, then
 * hands that layout to FrameService to create it. The constructor draws the space outline into the
 * given panel, looks up the slab and top floor under the space, and wires the commands.
 * CreateFramePreview builds grid lines and rack points through ViewPlanService and trims them with
 * FrameService. UpdateViewPlan then swaps their WPF shapes on the panel. The _planLines and
 * _planPoints lists are shared working state: delete, add-line and add-point edit them in place,
 * and Escape rebuilds the preview from them. CreateFrame passes these lists, the floor height and
 * the rack offset to FrameService.CreateFrame and closes the window.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.RaisedFloor.Common.Models;
using VALVANIA.Revit.RaisedFloor.Frame.Models;
using VALVANIA.Revit.RaisedFloor.Frame.Services;
using VALVANIA.Revit.Share;
using VALVANIA.Revit.Share.Models;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Line = System.Windows.Shapes.Line;
using Panel = System.Windows.Controls.Panel;

namespace VALVANIA.Revit.RaisedFloor.Frame.ViewModels
{
    internal class BuildFrameViewModel : BindableBase
    {
        #region Private fields
        private UIDocument _uidoc;
        private ViewPlanService _viewPlanService;
        private FrameService _frameService;
        private IDictionaryForBuildFrame _dictionaryForViews;

        private Panel _panel;
        private SpatialElement _selectedSpace;

        private BuildFrameFormat _selectedFormat;

        /// <summary>
        /// True while the add-line overlay is shown; CreateNewGridLinePreview flips it on each
        /// click, and the setter swaps the visible grids.
        /// </summary>
        private bool _addNewLineProccess;
        private bool _canBuildFormat;
        private bool _enableUserAction;
        private bool _enableAddNewLine;
        private ModelNameType<RackBindingType> _selectedRackBinding;
        private double _rackOffset;

        private Floor _slab;
        private Floor _topFloor;

        /// <summary>
        /// Grid lines are always stepped by this standard format; SelectedFormat is only passed on
        /// to rack placement in CreateFrameRacks.
        /// </summary>
        private BuildFrameFormat _formatForLines = FrameService.StandardFrameGrid;
        private bool _canSelectFormat = true;
        private double _heightFloor = 1000;
        private bool _isEnableSelectRackBinding = true;
        private ushort xOffset;

        #region Для поля предпросмотра
        private ushort yOffset;

        //Все построенные линии на холсте
        private List<Line> _builtLines;

        //Все линии, которые отображаются в данный момент на холсте
        private List<PlanLine> _planLines;

        //Все линии для возврата в исходное состояние для добавления новой линии
        private List<PlanLine> _formatLinesForNew;

        //Все построенные точки на холсте
        private List<Line> _builtPoints;

        //Все точки, которые отображаются в данный момент на холсте
        private List<PlanPoint> _planPoints; 
        #endregion

        #endregion

        #region Public propperties
        //Все доступные форматы
        public List<BuildFrameFormat> AllBuildFrameFormats { get; private set; }
        public BuildFrameFormat SelectedFormat
        {
            get { return _selectedFormat; }
            // Any assignment, null included, turns CanBuildFormat on; CreateFramePreview still
            // does nothing while the format is null.
            set
            {
                _selectedFormat = value;
                CanBuildFormat = true;
                RaisePropertyChanged(nameof(SelectedFormat));
            }
        }


        public bool AddNewLineProccess
        {
            get
            {
                return _addNewLineProccess;
            }
            set
            {
                // The field is stored before the grids are swapped, and the flags below are set
                // after the swap.
                _addNewLineProccess = value;
                //Если новые линии создаются, создаются плоские линии, при отключении - они удаляются
                if (_addNewLineProccess)
                {
                    // Entering add mode builds the coarse help grid and hides the current lines
                    // without removing them.
                    HidePlanLines();
                }
                else
                {
                    // Leaving add mode takes the help grid off the panel; this relies on
                    // HidePlanLines having filled _formatLinesForNew earlier.
                    ShowPlanLines();
                }
                // All three flags take the opposite of the mode, so format choice, building and
                // other editing stay locked while lines are being added.
                CanSelectFormat = CanBuildFormat = EnableUserAction = !_addNewLineProccess;
                RaisePropertyChanged(nameof(AddNewLineProccess));
            }
        }

        public bool CanSelectFormat
        {
            get
            {
                return _canSelectFormat;
            }

            set
            {
                _canSelectFormat = value;
                RaisePropertyChanged(nameof(CanSelectFormat));
            }
        }

        public bool CanBuildFormat
        {
            get
            {
                return _canBuildFormat;
            }

            set
            {
                _canBuildFormat = value;
                RaisePropertyChanged(nameof(CanBuildFormat));
            }
        }

        public bool EnableUserAction
        {
            get
            {
                return _enableUserAction;
            }

            set
            {
                _enableUserAction = value;
                RaisePropertyChanged(nameof(EnableUserAction));
            }
        }

        public bool EnableAddNewLine
        {
            get
            {
                return _enableAddNewLine;
            }

            set
            {
                _enableAddNewLine = value;
                RaisePropertyChanged(nameof(EnableAddNewLine));
            }
        }

        public double HeightFloor
        {
            get
            {
                return _heightFloor;
            }

            set
            {
                _heightFloor = value;
                RaisePropertyChanged(nameof(HeightFloor));
            }
        }

        public List<ModelNameType<RackBindingType>> RackBindings { get; private set; }

        public ModelNameType<RackBindingType> SelectedRackBinding
        {
            get
            {
                return _selectedRackBinding;
            }

            set
            {
                _selectedRackBinding = value;
                RaisePropertyChanged(nameof(SelectedRackBinding));
            }
        }

        public double RackOffset
        {
            get
            {
                return _rackOffset;
            }

            set
            {
                _rackOffset = value;
                RaisePropertyChanged(nameof(RackOffset));
            }
        }
        
        public bool IsEnableSelectRackBinding
        {
            get
            {
                return _isEnableSelectRackBinding;
            }

            // Only the constructor turns this off, when the slab or the top floor under the space
            // is not found.
            private set
            {
                _isEnableSelectRackBinding = value;
                RaisePropertyChanged(nameof(IsEnableSelectRackBinding));
            }
        }
        #endregion

        #region Смещение
        public ushort XOffset
        {
            get
            {
                return xOffset;
            }

            set
            {
                xOffset = value;
                RaisePropertyChanged(nameof(XOffset));
            }
        }

        public ushort YOffset
        {
            get
            {
                return yOffset;
            }

            set
            {
                yOffset = value;
                RaisePropertyChanged(nameof(YOffset));
            }
        } 
        #endregion

        #region Словарь для VIEW
        /// <summary>
        /// Label texts for the view, read live from the dictionary passed to the constructor.
        /// </summary>
        public string Preview { get { return _dictionaryForViews.Preview; } }
        public string Controls { get { return _dictionaryForViews.Controls; } }
        public string BuildType { get { return _dictionaryForViews.BuildType; } }
        public string Btn_Build { get { return _dictionaryForViews.Btn_Build; } }        
        public string Btn_SeparateAndClear { get { return _dictionaryForViews.Btn_SeparateAndClear; } }
        public string Btn_DeleteLine { get { return _dictionaryForViews.Btn_DeleteElement; } }
        public string Btn_AddLine { get { return _dictionaryForViews.Btn_AddLine; } }
        public string Btn_AddPoint { get { return _dictionaryForViews.Btn_AddPoint; } }
        public string HeightView { get { return _dictionaryForViews.View_Height; } }
        public string PlaceFaceView { get { return _dictionaryForViews.View_PlaceFace; } }
        /// <summary>
        /// Keeps only the first space-separated word of the full offset label, so a two-word label
        /// yields just its first word.
        /// </summary>
        public string OffsetView { get { return _dictionaryForViews.View_Offset.Split(' ').FirstOrDefault(); } }
        public string OffsetViewFull { get { return _dictionaryForViews.View_Offset; } }
        public string MoveView { get { return _dictionaryForViews.View_Move; } }
        public string View_XOffset { get { return _dictionaryForViews.View_XOffset; } }
        public string View_YOffset { get { return _dictionaryForViews.View_YOffset; } }
        #endregion

        #region Команды
        public DelegateCommand CreateFramePreviewCommand { get; private set; }
        public DelegateCommand CreateFrameCommand { get; private set; }
        public DelegateCommand DeleteSelectedLinesPreviewCommand { get; private set; }
        public DelegateCommand CreateNewGridLinePreviewCommand { get; private set; }
        public DelegateCommand CreateNewPointPreviewCommand { get; private set; } 
        #endregion       

        public BuildFrameViewModel(UIDocument uidoc, SpatialElement selectedSpace, Autodesk.Revit.DB.View view, Panel panel, IDictionaryForBuildFrame dictionaryForViews)
        {
            _uidoc = uidoc;
            _selectedSpace = selectedSpace;
            _panel = panel;
            // Both services get the same view and dictionary; ViewPlanService also gets the panel
            // it draws into.
            _viewPlanService = new ViewPlanService(view, panel, dictionaryForViews);
            _frameService = new FrameService(view, dictionaryForViews);
            _dictionaryForViews = dictionaryForViews;

            // The space outline is added to the panel before any grid shapes, so later lines and
            // points render on top of it in WPF child order.
            List<Polygon> polygons = _viewPlanService.CreatePolygonBySpace(_selectedSpace);
            foreach (var item in polygons)
            {
                _panel.Children.Add(item);
            }

            #region Constructor  configurations
            AllBuildFrameFormats = new List<BuildFrameFormat>
            {
                new BuildFrameFormat(600, 600),
                new BuildFrameFormat(1200, 600),
                new BuildFrameFormat(600, 1200),
                new BuildFrameFormat(1200, 1200),
            };

            RackBindings = new List<ModelNameType<RackBindingType>>()
            {
                new ModelNameType<RackBindingType>(RackBindingType.Level, _dictionaryForViews.View_Level),
                new ModelNameType<RackBindingType>(RackBindingType.Slab, _dictionaryForViews.View_Slab),
                new ModelNameType<RackBindingType>(RackBindingType.Floor, _dictionaryForViews.View_Floor),
            };
            // The default binding is Level, the first entry. If no floors are found it stays
            // Level, because selection is then disabled.
            SelectedRackBinding = RackBindings.FirstOrDefault();

            //ICommand commands init
            CreateFramePreviewCommand = new DelegateCommand(CreateFramePreview);
            CreateFrameCommand = new DelegateCommand(CreateFrame);
            DeleteSelectedLinesPreviewCommand = new DelegateCommand(DeleteSelectedLinesPreview);
            CreateNewGridLinePreviewCommand = new DelegateCommand(CreateNewGridLinePreview);
            CreateNewPointPreviewCommand = new DelegateCommand(CreateNewPointPreview);

            //Полчучение перекрытий, которые находятся под пространством. Определяется, по размеру площади и объему Bounding Box
            _frameService.GetSlabAndTopFloorUnderSpace(_selectedSpace, out _slab, out _topFloor);
            // If either floor is missing, GetOffsetForPoints can only return the plain offset, so
            // the binding choice is locked.
            if (_slab == null || _topFloor == null)
            {
                IsEnableSelectRackBinding = false;
            }
            //Обработка нажатия Escape
            _panel.Loaded += (s, e) =>
            {
                // The key handler is attached on Loaded, once the panel sits inside a window that
                // Window.GetWindow can find.
                Window window = Window.GetWindow(_panel);
                window.KeyDown += EscClick;
            };
            
            #endregion
        }

        /// <summary>
        /// Reacts only to Escape, and only after a preview exists. When any point or line is
        /// selected it rebuilds the preview from the current lists rather than from scratch, so
        /// deletions and additions are kept.
        /// </summary>
        private void EscClick(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && _planPoints != null && _planLines != null)
            {
                var selectedPoints = _planPoints.Where(x => x.IsSelected);
                var selectedlines = _planLines.Where(x => x.IsSelected);
                //Если что-то выделено, откатить выделение
                if (selectedPoints.Any() || selectedlines.Any())
                {
                    ReCreateFramePreview();
                }                
            }
        }

        /// <summary>
        /// Builds a fresh preview, which discards earlier deletions and additions. Racks are placed
        /// from the full, untrimmed grid, and lines and racks are then culled separately against
        /// the space. EnableAddNewLine is switched on only here and in ReCreateFramePreview.
        /// </summary>
        private void CreateFramePreview()
        {
            //Если выбран формат
            if (SelectedFormat != null)
            {
                //Построить сетку линий
                _planLines = _viewPlanService.CreateFrameLines(_selectedSpace, _formatForLines.X_step, _formatForLines.Y_step, true, PlanItemType.Main);
                //Построить стойки под выбранный формат
                _planPoints = _viewPlanService.CreateFrameRacks(_planLines, SelectedFormat, XOffset, YOffset);

                //Разделать линии по пространству, в случае выступов
                _planLines = _frameService.SeparateLinesBySpace(_selectedSpace, _planLines);
                //Удалить линии и стойки, которые не нужны конечному результату
                _planLines = _frameService.RemoveUnnecessaryLines(_selectedSpace, _planLines).ToList();
                _planPoints = _frameService.RemoveUnnecessaryRacks(_selectedSpace, _planPoints).ToList();
                //Обновить графическое отображение сетки
                UpdateViewPlan();

                //Доступность командам
                EnableAddNewLine = true;
                EnableUserAction = true;
            }
        }

        /// <summary>
        /// Rebuilds the line shapes from the current _planLines and passes the existing points to
        /// CreateFrameRacks together with the current format and offsets, then redraws.
        /// </summary>
        private void ReCreateFramePreview()
        {
            _planLines = _viewPlanService.ReCreateFrameLines(_planLines);
            _planPoints = _viewPlanService.CreateFrameRacks(_planLines, SelectedFormat, XOffset, YOffset, _planPoints);
            UpdateViewPlan();

            //Доступность командам
            EnableAddNewLine = true;
            EnableUserAction = true;
        }

        /// <summary>
        /// With no lines the method does nothing and the window stays open. Otherwise the window is
        /// closed even when CreateFrame returns null, and in that case nothing is selected.
        /// </summary>
        private void CreateFrame()
        {
            //Если линии есть
            if (_planLines != null && _planLines.Any())
            {
                //Создать фальшпол
                var assembly = _frameService.CreateFrame(_selectedSpace, _planLines, _planPoints, HeightFloor, GetOffsetForPoints(RackOffset));

                //После завершения сразу выделяется фальшпол
                if (assembly != null)
                {
                    // Replaces the current Revit selection with just the created assembly.
                    _uidoc.Selection.SetElementIds(new List<ElementId>() { assembly.Id });
                }
                //Закрытие окна, в котором находится поле плана
                Window.GetWindow(_panel)?.Close();
            }
        }

        /// <summary>
        /// Converts the user offset with ElementService.FootUnitsConverterValue, then, for Slab or
        /// Floor binding, adds that floor's height-above-level parameter. For example, a converted
        /// offset of 1 with a slab height of 0.5 returns 1.5. Level binding, or a missing floor,
        /// returns the converted offset alone.
        /// </summary>
        private double GetOffsetForPoints(double addOffset)
        {
            addOffset /= ElementService.FootUnitsConverterValue;
            if (_slab != null && SelectedRackBinding.Type == RackBindingType.Slab)
            {
                return (_slab.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).AsDouble()) + addOffset;
            }
            if (_topFloor != null && SelectedRackBinding.Type == RackBindingType.Floor)
            {
                return (_topFloor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).AsDouble()) + addOffset;
            }
            return addOffset;
        }

        private void UpdateViewPlan()
        {
            // Old shapes are removed first so each redraw does not stack duplicates on the panel.
            _builtLines?.ForEach(line => { _panel.Children.Remove(line); });
            _builtPoints?.ForEach(point => { _panel.Children.Remove(point); });

            // With an empty or null line list the panel is only cleared; _builtLines and
            // _builtPoints keep their old, already removed shapes.
            if (_planLines != null && _planLines.Any())
            {
                _builtLines = _planLines.Select(x => x.LineView).ToList();
                _builtLines.ForEach(line => { _panel.Children.Add(line); });

                // Assumes _planPoints is set whenever there are lines.
                _builtPoints = _planPoints.Select(x => x.PointView).ToList();
                _builtPoints.ForEach(point => { _panel.Children.Add(point); });
            }
        }

        private void DeleteSelectedLinesPreview()
        {
            // Lines and points are removed independently: points lying on a deleted line stay
            // unless they were selected too.
            _planLines?.RemoveAll(x => x.IsSelected);
            _planPoints?.RemoveAll(x => x.IsSelected);
            UpdateViewPlan();
        }

        private void CreateNewGridLinePreview()
        {
            // This command is a toggle. On the first click it enters add mode, and no help line is
            // selected yet, so nothing is copied. On the second click it leaves add mode, and the
            // help lines the user selected are copied below.
            AddNewLineProccess = !AddNewLineProccess;

            _formatLinesForNew?
                .Where(line => line.IsSelected)
                .ToList()
                .ForEach(line =>
                {
                    // Each selected help line is copied as a Main line between the same end
                    // points, so it joins the frame like a grid line.
                    var newLine = line.CreateLineBaseOnThis(line.StartPoint, line.EndPoint, PlanItemType.Main);
                    _planLines.Add(newLine);
                });
            UpdateViewPlan();
        }

        /// <summary>
        /// Acts only when the selection holds at least one vertical and one horizontal line. Racks
        /// are then generated from those lines alone with zero X and Y offset, appended,
        /// deduplicated and redrawn.
        /// </summary>
        private void CreateNewPointPreview()
        {
            //Выбранные линии, которые будут перекрыты точками
            var selectedLines = _planLines.Where(x => x.IsSelected);
            //Добавляются точки по горизонтали и вертикали
            if (selectedLines.Any(x => x.LineType == PlaneLineType.Vertical))
            {
                if (selectedLines.Any(x => x.LineType == PlaneLineType.Horizontal))
                {
                    _planPoints.AddRange(_viewPlanService.CreateFrameRacks(selectedLines, SelectedFormat, 0, 0));
                    ClearPoints();
                    UpdateViewPlan();
                }
            }
        }

        //Удаление повторяющихся точек
        private void ClearPoints()
        {
            //Цикл по всем существующим точкам
            List<PlanPoint> clearedPoints = new List<PlanPoint>();
            foreach (var point in _planPoints)
            {
                //Если не существует такой точки, которая будет парной только что добавленной - она будет добавлена
                if (!clearedPoints.Any(x => x.Point.IsEqual(point.Point)))
                {
                    clearedPoints.Add(point);
                }
                //В противном случае, удаляется
            }
            _planPoints = clearedPoints;
        }

        /// <summary>
        /// The help grid is added straight to the panel, not through UpdateViewPlan, so redraws
        /// during add mode leave it in place. It is rebuilt each time add mode starts.
        /// </summary>
        private void HidePlanLines()
        {
            //Создается сетка линий для добавления новых линий. Линии создаются с наибольшим шагом, чтобы показать общие, доступные линии
            _formatLinesForNew = _viewPlanService.CreateFrameLines(_selectedSpace, 100, 100, false, PlanItemType.Help);
            //Разделение и удаление линий, которые не пересекают пространство
            _formatLinesForNew = _frameService.SeparateLinesBySpace(_selectedSpace, _formatLinesForNew);
            _formatLinesForNew = _frameService.RemoveUnnecessaryLines(_selectedSpace, _formatLinesForNew).ToList();
            //Линии будут перекрыты линиями сеткой для добавления новых линий
            _builtLines?.ForEach(line => { line.Visibility = Visibility.Hidden; });
            //Сетка линий для добавления новых линий
            _formatLinesForNew.ForEach(line => { _panel.Children.Add(line.LineView); });

        }
        /// <summary>
        /// Shows the built lines again and takes the help grid shapes off the panel. The
        /// _formatLinesForNew list itself is kept, so its selected lines can still be copied
        /// afterwards.
        /// </summary>
        private void ShowPlanLines()
        {
            _builtLines?.ForEach(line => { line.Visibility = Visibility.Visible; });
            _formatLinesForNew.ForEach(line => { _panel.Children.Remove(line.LineView); });
        }
        
    }
}
