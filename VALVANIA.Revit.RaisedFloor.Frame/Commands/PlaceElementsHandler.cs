/*
 * Builds a raised-floor frame in two steps: Raise stores everything the build needs in fields and
 * raises an external event, and Revit later calls Execute, which reads only those fields. Execute
 * creates the floor as a footprint roof, lowers the rack height by the panel thickness and the
 * beam section height, and splits the beam curves into a main and a secondary direction. It cuts
 * each secondary curve at its crossings with the main curves. One transaction places racks, then
 * main beams, then secondary beams, and a second transaction adds the floor and every placed
 * element to the assembly. Initialize has to run before Raise.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.RaisedFloor.Common.Models;
using VALVANIA.Revit.RaisedFloor.Frame.Services;
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;

namespace VALVANIA.Revit.RaisedFloor.Frame.Commands
{
    /// <summary>
    /// Класс фонового обработчика.
    /// Класс устанавливает стойки на плане, затем балки.
    /// </summary>
    public class PlaceElementsHandler : IExternalEventHandler
    {
        /// <summary>
        /// Holds the input geometry: the curves along which beams run and the points where racks
        /// stand.
        /// </summary>
        private (List<Curve> forBeam, List<XYZ> forRack) _referencesForBuildFrame;
        private SpatialElement _selectedSpace;
        private AssemblyInstance _selectedFrame;
        private FamilySymbol _selectedRackType;
        private FamilySymbol _selectedBeamType;
        private Level _placementLevel;
        private Document _doc;
        /// <summary>
        /// Execute reduces this field in place. Each call to Raise sets it again, so every build
        /// starts from the height passed in.
        /// </summary>
        private double _heightForRacks;
        private double _offsetFromHost;
        private bool _isHorizontalMainBeamDirection;
        private RoofType _raisedFloorType;
        private IDictionaryForPlaceElements _dictionaryForViews;
        private RaisedFloorService _floorService;
        private ProgressBar _progressBar;
        private Action _vmActionAfterBuild;
        /// <summary>
        /// Delegate для работы с прогрессбаром.
        /// </summary>
        private delegate void ProgressBarDelegate();

        private CommonViewService _viewService;
        private ExternalEvent _externalEvent;

        public PlaceElementsHandler()
        {
            _viewService = new CommonViewService();
        }

        public void Initialize()
        {
            // Raise triggers this event, so calling Raise before Initialize fails on a null
            // reference.
            _externalEvent = ExternalEvent.Create(this);
        }
        internal void Raise(
            (List<Curve>, List<XYZ>) refs,
            SpatialElement selectedSpace,
            AssemblyInstance selectedFrame,
            Document doc,
            FamilySymbol selectedRackType,
            FamilySymbol selectedBeamType,
            Level placementLevel,
            RoofType raisedFloorType,
            IDictionaryForPlaceElements dictionaryForViews,
            double heightForRacks,
            double offsetFromHost,
            bool isHorizontalMainBeamDirection,
            ProgressBar progressBar,
            Action vmActionAfterBuild)
        {
            // Execute receives only the UIApplication, so every input is kept in fields until
            // Revit runs the handler.
            _referencesForBuildFrame = refs;
            _selectedSpace = selectedSpace;
            _selectedFrame = selectedFrame;
            _doc = doc;
            _selectedRackType = selectedRackType;
            _selectedBeamType = selectedBeamType;
            _placementLevel = placementLevel;
            _raisedFloorType = raisedFloorType;
            _dictionaryForViews = dictionaryForViews;
            _heightForRacks = heightForRacks;
            _offsetFromHost = offsetFromHost;
            _isHorizontalMainBeamDirection = isHorizontalMainBeamDirection;
            _progressBar = progressBar;
            _vmActionAfterBuild = vmActionAfterBuild;
            _floorService = new RaisedFloorService(doc, dictionaryForViews);
            // This only queues the event. Raise returns at once, and the build happens later, when
            // Revit calls Execute.
            _externalEvent.Raise();
        }

        /// <summary>
        /// Метод обработчика.
        /// </summary>
        public void Execute(UIApplication app)
        {
            // This starting value is replaced further down by the number of beam segments actually
            // attempted.
            int countRefsForBeams = _referencesForBuildFrame.forBeam.Count;
            int countRefsForRacks = _referencesForBuildFrame.forRack.Count;
            int countPlacedRacks = 0;
            int countPlacedBeams = 0;
            List<Element> elements = new List<Element>();
            var pbDelegate = new ProgressBarDelegate(UpdateProgressBar);

            _progressBar.Visibility = Visibility.Visible;
            _progressBar.Minimum = 0;
            _progressBar.Foreground = CommonViewService.CommonOrangeColor;

            // The floor is created first, at the full height plus the host offset, and put into
            // the element list so that it joins the assembly with the frame.
            FootPrintRoof frRaisedFloor = _floorService?.
                CreateRaisedFloorAsRoof(_selectedSpace, _raisedFloorType.Id,
                _heightForRacks + _offsetFromHost, _referencesForBuildFrame.forBeam);
            elements.Add(frRaisedFloor);


            // The panel thickness is read from the floor just created, so the floor has to exist
            // before the height can be reduced.
            double panelThickness = ElementService.GetPanelThickness(_doc, frRaisedFloor);
            double beamSectionHeight = ElementService.GetBeamSectionHeight(_selectedBeamType);
            double beamSectionWidth = ElementService.GetBeamSectionWidth(_selectedBeamType);
            // Racks and beams use the reduced height, which leaves room under the floor for the
            // beam section and the panel. For example, a height of 1.0 with a 0.1 panel and a 0.2
            // beam section gives 0.7.
            _heightForRacks -= panelThickness + beamSectionHeight;

            // Curves that are not horizontal all go into the vertical list, including slanted
            // ones.
            var (validHorizontalRefs, validVerticalRefs) = SeparateCurvesByHV(_referencesForBuildFrame.forBeam);
            var curvesForMainDirection = _isHorizontalMainBeamDirection
                ? validHorizontalRefs : validVerticalRefs;

            // Each secondary-direction curve is cut where it crosses the main curves. For example,
            // a vertical curve from y=0 to y=3 crossed by main curves at y=1 and y=2 gives points
            // 0, 1, 2 and 3, and so three segments. A secondary curve that crosses no main curve
            // yields no segments at all.
            var helpCurves = (_isHorizontalMainBeamDirection
                ? validVerticalRefs : validHorizontalRefs)
                .SelectMany(x => CurvesBySortedPoints(GetIntersections(x, curvesForMainDirection))).ToList();

            // The reported beam total counts the main curves plus the cut segments, not the raw
            // input curves.
            countRefsForBeams = curvesForMainDirection.Count()
                + helpCurves.Count();
            // Every loop iteration below, successful or not, adds one to the bar, so the bar
            // reaches exactly this maximum.
            _progressBar.Maximum = countRefsForRacks
                + countRefsForBeams;

            // размещение стоек.
            using (Transaction transaction = new Transaction(_doc,
                _dictionaryForViews.Tr_CreateElements))
            {
                transaction.Start();

                // Instances cannot be placed from an inactive family symbol. Activating changes
                // the document, which is why it happens inside the transaction.
                _selectedRackType.Activate();
                _selectedBeamType.Activate();

                StructuralType structuralType = StructuralType.NonStructural;

                // Размещение стоек.
                foreach (XYZ rackPoint in _referencesForBuildFrame.forRack)
                { 
                    var rack = CreateRack(_doc, rackPoint, _selectedRackType,
                        _placementLevel, _heightForRacks, _offsetFromHost,
                        structuralType);
                    if (rack != null)
                    {
                        elements.Add(rack);
                        countPlacedRacks++;
                    }
                    // Invoke runs the increment on the bar's dispatcher and waits for it. The
                    // Background priority lets higher-priority work such as rendering go first, so
                    // the bar can redraw while the transaction is still running.
                    _progressBar.Dispatcher.Invoke(pbDelegate, DispatcherPriority.Background);
                }

                // размещение основных балок.
                foreach (var beamCurve in curvesForMainDirection)
                {
                    // Main beams get no end offset, so they span their full curves.
                    var mainBeam = CreateBeam(_doc, beamCurve, _selectedBeamType,
                        _placementLevel, _heightForRacks, _offsetFromHost,
                        structuralType, 0);
                    if (mainBeam != null)
                    {
                        elements.Add(mainBeam);
                        countPlacedBeams++;
                    }
                    _progressBar.Dispatcher.Invoke(pbDelegate, DispatcherPriority.Background);
                }

                // смещение вспомогательных балок на половину ширины сечения.
                double helpBeamOffsetLength = beamSectionWidth / 2;

                // размещение второстепенных балок.
                foreach (var beamCurve in helpCurves)
                {
                    var helpBeam = CreateBeam(_doc, beamCurve, _selectedBeamType,
                        _placementLevel, _heightForRacks, _offsetFromHost,
                        structuralType, helpBeamOffsetLength);
                    if (helpBeam != null)
                    {
                        elements.Add(helpBeam);
                        countPlacedBeams++;
                    }
                    _progressBar.Dispatcher.Invoke(pbDelegate, DispatcherPriority.Background);
                }

                transaction.Commit();
            }

            // Elements that failed have already been deleted and never reached the list. The
            // assembly therefore gets the floor plus only the racks and beams that were placed.
            using (Transaction transaction = new Transaction(_doc,
                _dictionaryForViews.Tr_CreateAssembly))
            {
                transaction.Start();

                ElementService.AddElementsToAssembly(_selectedFrame, elements);

                transaction.Commit();
            }

            // The message reports placed against attempted counts, for example "racks 10 of 12"
            // and "beams 30 of 31", in the language of the dictionary.
            string message = $"{_dictionaryForViews.View_BuildRacks} " +
                $"{countPlacedRacks} {_dictionaryForViews.View_From} " +
                $"{countRefsForRacks}" +
                $"\n{_dictionaryForViews.View_BuildBeams} " +
                $"{countPlacedBeams} {_dictionaryForViews.View_From} " +
                $"{countRefsForBeams}";
            _viewService.ShowMessage(message);
            // The view-model callback runs last, after both transactions have committed and the
            // summary has been shown.
            _vmActionAfterBuild.Invoke();
        }

        public string GetName()
        {
            return "Build frame external event";
        }


        /// <summary>
        /// Создание балки.
        /// </summary>
        /// <param name="doc">Документ.</param>
        /// <param name="curve">Кривая.</param>
        /// <param name="beamSymbol">Тип балки.</param>
        /// <param name="level">Уровень для размещения.</param>
        /// <param name="heightForRacks">Высота для стоек.</param>
        /// <param name="offsetFromHost">Офсет от низа плиты приподнятого пола.</param>
        /// <param name="structuralType">Тип структуры.</param>
        /// <param name="beamSectionWidthOffset">Смещение концов балки.</param>
        /// <returns>Размещенная балка.</returns>
        private FamilyInstance CreateBeam(Document doc, Curve curve, FamilySymbol beamSymbol,
            Level level, double heightForRacks, double offsetFromHost,
            StructuralType structuralType, double beamSectionWidthOffset)
        {
            // The length is converted from internal feet before it is compared with the threshold.
            // A shorter curve creates nothing and comes back as null, so it counts as not placed.
            double curvelength = curve.Length * ElementService.FootUnitsConverterValue;
            // Стоит обратить внимание, что по умолчанию ставится ограничение на размещение балки в 100 мм.
            if (curvelength < 100)
            {
                return null;
            }

            FamilyInstance beam = null;
            try
            {
                // The start point serves as both the insertion point and the pivot for the
                // rotation below.
                XYZ beamStartPoint = curve.GetEndPoint(0);
                beam = ElementService.CreateBeam(doc, beamSymbol, level, beamStartPoint,
                    structuralType);

                if (beam == null)
                {
                    // A null from creation is passed straight back, so there is nothing to delete.
                    return beam;
                }

                // The signed angle from the X axis to the curve's direction, so a direction of
                // (1,-1,0) gives -π/4 and one of (1,1,0) π/4. The cast to Line assumes straight
                // curves; anything else throws and is caught, which yields null.
                var direction = (curve as Line).Direction;
                double angleRadian = Math.Atan2(direction.Y, direction.X);
                ElementService.SetLengthForElementAsBeam(beam, curve.Length);
                // The beam is raised to the reduced rack height plus the host offset, which puts
                // it on top of the racks.
                ElementService.SetOffsetForElement(beam, heightForRacks + offsetFromHost);
                ElementService.RotateElementAsBeam(beam, beamStartPoint, angleRadian);
                // Both ends get the same offset. It is 0 for main beams and half the section width
                // for secondary beams.
                ElementService.SetBeamStartOffset(beam, beamSectionWidthOffset);
                ElementService.SetBeamEndOffset(beam, beamSectionWidthOffset);

                return beam;
            }
            catch
            {
                // A beam that could not be set up does not stay in the model.
                if (beam != null)
                    doc.Delete(beam.Id);
                return null;
            }
        }

        /// <summary>
        /// Создание стойки.
        /// </summary>
        /// <param name="doc">Документ.</param>
        /// <param name="point">Точка размещения.</param>
        /// <param name="rackSymbol">Тип стойки.</param>
        /// <param name="level">Уровень для размещения.</param>
        /// <param name="heightForRacks">Высота для стоек.</param>
        /// <param name="offsetFromHost">Офсет от низа плиты приподнятого пола.</param>
        /// <param name="structuralType">Тип структуры.</param>
        /// <returns>Размещенная стойка.</returns>
        private FamilyInstance CreateRack(Document doc, XYZ point, FamilySymbol rackSymbol,
            Level level, double heightForRacks, double offsetFromHost, StructuralType structuralType)
        {
            // A failed rack, including a null from creation that throws in the setters, is treated
            // as not placed and does not stay in the model.
            FamilyInstance rack = null;
            try
            {
                // The rack is inserted at the point, and its height and offset are set afterwards.
                rack = ElementService.CreateRack(doc, rackSymbol, level, point,
                    structuralType);

                ElementService.SetHeightForElementAsRack(rack, heightForRacks);
                ElementService.SetOffsetForElementAsRack(rack, offsetFromHost);

                return rack;
            }
            catch
            {
                if (rack != null)
                    doc.Delete(rack.Id);
                return null;
            }
        }

        /// <summary>
        /// Метод для получения точек пересечения
        /// кривой с коллекцией кривых.
        /// Добавляются концевые точки кривой.
        /// </summary>
        /// <param name="curve">Кривая.</param>
        /// <param name="curves">Кривые для проверки.</param>
        /// <returns>Коллекция точек</returns>
        private List<XYZ> GetIntersections(Curve curve, IEnumerable<Curve> curves)
        {
            XYZ_2DComparer comparerXY = new XYZ_2DComparer();
            // Curves that do not meet the given curve return null and are dropped.
            var result = curves.Select(c => FrameService.GetIntersection(c, curve))
                .Where(x => x != null).ToList();

            // The endpoints are added only when there is at least one intersection, so a curve
            // with no crossings gives an empty list. An endpoint can be added even when an
            // intersection already lies on it. CurvesBySortedPoints skips the zero-length pairs
            // that result.
            if (result.Any(x => !x.IsEqual(curve.GetEndPoint(0))))
            {
                result.Add(curve.GetEndPoint(0));
            }
            if (result.Any(x => !x.IsEqual(curve.GetEndPoint(1))))
            {
                result.Add(curve.GetEndPoint(1));
            }

            // The points are sorted with XYZ_2DComparer, so neighbouring points in the list mark
            // the ends of the segments built from them.
            result.Sort(comparerXY);
            return result;
        }

        /// <summary>
        /// Получение кривых по 
        /// заранее отсортированных точкам.
        /// Проверяется, чтобы не учитывались кривые
        /// длинною 0.
        /// </summary>
        /// <param name="points">Точки</param>
        /// <returns></returns>
        private List<Curve> CurvesBySortedPoints(List<XYZ> points)
        {
            List<Curve> result = new List<Curve>();
            // Fewer than two points give an empty list. Equal neighbours, such as a repeated
            // endpoint, are skipped because a bound line of zero length cannot be created.
            for (int i = 1; i < points.Count; i++)
            {
                if (!points[i - 1].IsEqual(points[i]))
                {
                    result.Add(Line.CreateBound(points[i - 1], points[i]));
                }
            }
            return result;
        }

        /// <summary>
        /// Разделение кривых по двум спискам,
        /// по горизонтальной и вертикальной ориентации.
        /// </summary>
        /// <param name="curves">Кривые.</param>
        /// <returns>Кортеж из списков.</returns>
        private (List<Curve> validHorizontalRefs, List<Curve> validVerticalRefs)
            SeparateCurvesByHV(IEnumerable<Curve> curves)
        {
            List<Curve> horCurves = new List<Curve>();
            List<Curve> verCurves = new List<Curve>();

            foreach (var curve in curves)
            {
                if (curve.IsHorizontal())
                {
                    horCurves.Add(curve);
                }
                else
                {
                    verCurves.Add(curve);
                }
            }
            // The two lists keep the input order. The first holds the horizontal curves and the
            // second holds every other curve.
            return (horCurves, verCurves);
        }

        private void UpdateProgressBar()
        {
            // Each call adds one step. Execute calls it once per rack or beam attempted, whether
            // or not that element was placed.
            _progressBar.Value += 1;
        }
    }
}
