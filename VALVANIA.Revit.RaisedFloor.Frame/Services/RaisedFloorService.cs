/*
 * Turns a room or space boundary into a raised-floor footprint roof in up to three transactions.
 * First the roof is built from the outer boundary loop with a default roof type, lifted by an
 * offset and switched to the requested type. Next, any inner loops become openings. Last,
 * separation curves become curtain grid lines on the roof. The two public overloads differ only in
 * how the target type is found, by name or by id, and each later step runs only while the previous
 * commit reports Committed.
 */
using Autodesk.Revit.DB;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.Share.Models;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Revit.RaisedFloor.Frame.Services
{
    internal class RaisedFloorService: CommonRevitElementService
    {
        /// <summary>
        /// Supplies the transaction names used for the roof, void and panel steps.
        /// </summary>
        private IDictionaryTransaction _dictionaryTransaction;
        public RaisedFloorService(Document doc, IDictionaryTransaction dictionaryTransaction): base(doc) 
        {
            _dictionaryTransaction = dictionaryTransaction;
        }

        /// <summary>
        /// Create raised floor as Galzed Roof
        /// </summary>
        public FootPrintRoof CreateRaisedFloorAsRoof(SpatialElement space, string raisedTypeName, double offset, List<Curve> separations)
        {
            
            var defaultType = GetDefaultType();
            var raisedType = GetRoofTypeByName(raisedTypeName);

            return CreateRoofBySpace(space, defaultType, raisedType.Id, offset, separations);
        }

        public FootPrintRoof CreateRaisedFloorAsRoof(SpatialElement space, ElementId raisedTypeId, double offset, List<Curve> separations)
        {

            var defaultType = GetDefaultType();

            return CreateRoofBySpace(space, defaultType, raisedTypeId, offset, separations);
        }

        /// <summary>
        /// Picks the first roof type whose family name is not contained in
        /// ElementService.SlopedGlazingRoofTypeName. The roof is created with this type and changed
        /// to the raised type only afterwards. Returns null when every roof type is excluded.
        /// </summary>
        private RoofType GetDefaultType()
        {
            var collector = new FilteredElementCollector(_doc);
            collector.OfClass(typeof(Autodesk.Revit.DB.RoofType));
            return collector.Cast<RoofType>().Where(x=> !ElementService.SlopedGlazingRoofTypeName.Contains(x.FamilyName)).FirstOrDefault();
        }

        /// <summary>
        /// Matches the exact type name and returns null when no roof type has that name.
        /// </summary>
        private RoofType GetRoofTypeByName(string raisedTypeName)
        {
            var collector = new FilteredElementCollector(_doc);
            collector.OfClass(typeof(Autodesk.Revit.DB.RoofType));
            return collector.FirstOrDefault(x => x.Name == raisedTypeName) as RoofType;
        }

        private FootPrintRoof CreateRoofBySpace(SpatialElement space, RoofType defaultType, ElementId raisedTypeId, double offset, List<Curve> separations)
        {
            var footPrints = FrameService.GetRoomCurves(space);

            // The first loop from GetRoomCurves is treated as the outer boundary, and every
            // further loop is treated as a void.
            var mainOutCurves = footPrints.FirstOrDefault();

            // With a single loop there are no voids; otherwise the outer loop is removed by
            // reference, leaving only the inner loops.
            var outVoidCurves = footPrints.Count() == 1
                ? new List<List<Curve>>()
                : footPrints.Except(new List<List<Curve>> { mainOutCurves });

            FootPrintRoof footprintRoof = null;

            using (var trans = new Transaction(_doc, _dictionaryTransaction.Tr_CreateFloor))
            {
                trans.Start();

                using (var curveArray = _doc.Application.Create.NewCurveArray())
                {
                    mainOutCurves.ForEach(x => curveArray.Append(x));
                    var level = _doc.GetElement(space.LevelId) as Level;
                    ModelCurveArray mapping = new ModelCurveArray();
                    // mapping receives the model curves created for the footprint edges, which
                    // then serve as keys for set_Offset.
                    footprintRoof = _doc.Create.NewFootPrintRoof(curveArray, level, defaultType, out mapping);

                    ModelCurveArrayIterator it = mapping.ForwardIterator();
                    it.Reset();
                    while (it.MoveNext())
                    {
                        if (!(it.Current is ModelCurve modelCurve))
                        {
                            continue;
                        }
                        // Every footprint edge gets the same offset, so the whole roof is raised
                        // evenly above the level.
                        footprintRoof.set_Offset(modelCurve, offset);
                    }

                    // The type is changed only after the roof exists and its edge offsets are set.
                    footprintRoof.ChangeTypeId(raisedTypeId);
                }

                trans.Commit();

                //Create voids
                if (outVoidCurves.Any() && trans.GetStatus() == TransactionStatus.Committed)
                {
                    // The same Transaction object is started again under a new name, and only
                    // after the roof commit succeeded.
                    trans.Start(_dictionaryTransaction.Tr_CreateVoids);

                    foreach (var voidCurve in outVoidCurves)
                    {
                        try
                        {
                            using (var curveArray = _doc.Application.Create.NewCurveArray())
                            {
                                voidCurve.ForEach(x => curveArray.Append(x));
                                // Each inner loop is cut as an opening; a loop that Revit rejects
                                // is skipped by the empty catch, so the remaining openings are
                                // still made.
                                _doc.Create.NewOpening(footprintRoof, curveArray, false);
                            }
                        }
                        catch { }
                    }
                    trans.Commit();

                }

                //Create panels by separation lines
                if (separations.Any() && trans.GetStatus() == TransactionStatus.Committed)
                {
                    // Runs only when separations exist and the last commit succeeded, which is the
                    // void step if it ran and otherwise the roof step.
                    trans.Start(_dictionaryTransaction.Tr_CreatePanels);
                    using (var grid = footprintRoof.CurtainGrids)
                    {
                        // Separations that coincide with any outer boundary edge, per
                        // IsCurvesOnOneLine, are dropped; only the rest become grid lines.
                        var otherCurves = separations.Where(x => !mainOutCurves.Any(s => IsCurvesOnOneLine(x, s))).ToList();

                        var firstGrid = GetFirstCurtainGrid(footprintRoof);

                        foreach (var separation in otherCurves)
                        {
                            // The value passed as AddGridLine's first argument is the result of
                            // IsHorizontal on the separation.
                            bool isVertical = separation.IsHorizontal();
                            try
                            {
                                // The grid line passes through the separation's midpoint, and a
                                // failure is swallowed so the other lines are still added.
                                firstGrid.AddGridLine(isVertical, GetCenter(separation), false);
                            }
                            catch { }
                        }
                    }
                    trans.Commit();

                }


            }
            return footprintRoof;
        }

        /// <summary>
        /// Returns the first curtain grid of the roof, or null when the roof has none.
        /// </summary>
        private CurtainGrid GetFirstCurtainGrid(FootPrintRoof footprintRoof)
        {
            CurtainGrid result = null;
            var i = 0;
            foreach (var grid in footprintRoof.CurtainGrids)
            {
                result = (CurtainGrid)grid;
                i++;
                if(i == 1)
                    break;
            }
            return result;
        }

        /// <summary>
        /// True only when both curves are lines whose endpoints match within 0.01 in the same or
        /// reversed order. For example, (0,0)-(10,0) and (10,0.005)-(0,0) match reversed, with
        /// distances 0 and 0.005. Non-line curves always give false.
        /// </summary>
        private bool IsCurvesOnOneLine(Curve curve1, Curve curve2)
        {
            if (curve1 is Line && curve2 is Line)
            {
                var curve1line = curve1 as Line;
                var curve2line = curve2 as Line;

                var start1Start2 = curve1line.GetEndPoint(0).DistanceTo(curve2line.GetEndPoint(0));
                var end1End2 = curve1line.GetEndPoint(1).DistanceTo(curve2line.GetEndPoint(1));

                var start1End2 = curve1line.GetEndPoint(0).DistanceTo(curve2line.GetEndPoint(1));
                var end1Start2 = curve1line.GetEndPoint(1).DistanceTo(curve2line.GetEndPoint(0));

                if ((start1Start2 >= -0.01 && start1Start2 <= 0.01 && end1End2 >= -0.01 && end1End2 <= 0.01) || 
                    (start1End2 >= -0.01 && start1End2 <= 0.01 && end1Start2 >= -0.01 && end1Start2 <= 0.01))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Normalized parameter 0.5 gives the point halfway along the curve's parameter range.
        /// </summary>
        private XYZ GetCenter(Curve curve)
        {
            return curve.Evaluate(0.5, true);
        }
    }
}
