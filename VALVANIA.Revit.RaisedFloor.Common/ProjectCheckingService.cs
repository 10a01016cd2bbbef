/*
 * Checks whether a Revit project is ready for the raised-floor tools: required families must be
 * loaded, and frame, beam, rack and panel types must carry the parameters the tools read.
 * GetPluginStatus runs five checks in fixed order and returns one row per check with a caption, a
 * pass flag and error text. The frame, beam and rack checks place sample instances on a level
 * inside a transaction, look up parameters on them and delete them. Panel types are checked on the
 * type itself. The four checks after the family check turn exceptions they catch into a failed
 * row.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.RaisedFloor.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Revit.RaisedFloor.Common
{
    internal class ProjectCheckingService : CommonRevitElementService
    {
        /// <summary>
        /// The first Level the collector returns; every sample instance is placed on it.
        /// </summary>
        private Level _firstlevel;
        /// <summary>
        /// Parameter names looked up by name on sample frame points, beams and racks; filled in the
        /// constructor.
        /// </summary>
        private List<string> _parameterNamesForFrameCreation = new List<string>();
        private List<string> _parameterNamesForBeamCreation = new List<string>();
        private List<string> _parameterNamesForRackCreation = new List<string>();
        /// <summary>
        /// Panel parameters are looked up by shared-parameter GUID instead, so they are kept as
        /// ParameterCast entries.
        /// </summary>
        private List<ParameterCast> _parameterNamesForPanelCreation = new List<ParameterCast>();
        /// <summary>
        /// Supplies the row captions and the transaction names.
        /// </summary>
        private IDictionaryForCheckProject _dictionary;

        private const string familiesAreNotExistErrorMsg = "Family symbols are not exist";
        /// <summary>
        /// {0} is the parameter name and {1} the element name; each missing parameter adds one such
        /// line.
        /// </summary>
        private const string parameterIsNotExistErrorMsg = "Parameter \'{0}\' is not exist in \'{1}\' \n";

        public ProjectCheckingService(Document doc, IDictionaryForCheckProject dictionary) : base(doc)
        {
            _dictionary = dictionary;
            // Read once here, so the checks see only levels that existed at construction.
            _firstlevel = new FilteredElementCollector(_doc)
                .OfClass(typeof(Level))
                .Cast<Level>()
                .FirstOrDefault();

            // One name for frames, five for beams, five for racks and eight panel parameters.
            _parameterNamesForFrameCreation.Add(ElementService.PointHeightParameterName);
            _parameterNamesForBeamCreation.Add(ElementService.BeamLengthParameterName);
            _parameterNamesForBeamCreation.Add(ElementService.BeamSectionHeightParameterName);
            _parameterNamesForBeamCreation.Add(ElementService.BeamSectionWidthParameterName);
            _parameterNamesForBeamCreation.Add(ElementService.BeamStartOffsetParameterName);
            _parameterNamesForBeamCreation.Add(ElementService.BeamEndOffsetParameterName);

            _parameterNamesForRackCreation.Add(ElementService.RackHeightParameterName);
            _parameterNamesForRackCreation.Add(ElementService.RackAdditionalHeightParameterName);
            _parameterNamesForRackCreation.Add(ElementService.RackJoinCountParameterName);
            _parameterNamesForRackCreation.Add(ElementService.RackJoinTypeParameterName);
            _parameterNamesForRackCreation.Add(ElementService.RackJoinUnitsParameterName);


            _parameterNamesForPanelCreation.Add(ElementService.NameParameter);
            _parameterNamesForPanelCreation.Add(ElementService.MarkParameter);
            _parameterNamesForPanelCreation.Add(ElementService.VendorCodeParameter);
            _parameterNamesForPanelCreation.Add(ElementService.ElementCodeParameter);
            _parameterNamesForPanelCreation.Add(ElementService.MassParameter);
            _parameterNamesForPanelCreation.Add(ElementService.MassTextParameter);
            _parameterNamesForPanelCreation.Add(ElementService.MaterialParameter);
            _parameterNamesForPanelCreation.Add(ElementService.UnitsParameter);
        }

        /// <summary>
        /// necessaryRFAs holds family names that must be loaded. Rows come in the order families,
        /// frame, beam, rack, panel, and each check runs even when an earlier one reports failure.
        /// </summary>
        public List<(string Text, bool Status, string ErrorMsg)> GetPluginStatus(IEnumerable<string> necessaryRFAs)
        {
            List<(string Text, bool Status, string ErrorMsg)> checkResultList = new List<(string Text, bool Status, string ErrorMsg)>();
            var resultCheckFamilies = CheckFamiliesAreInProject(necessaryRFAs);
            checkResultList.Add((_dictionary.View_FamiliesInProject, resultCheckFamilies.Status, resultCheckFamilies.ErrorMsg));


            var resultCheckFrameFamily = AreFamiliesForFrameAreSuitable();
            checkResultList.Add((_dictionary.View_FrameFamiliesChecking, resultCheckFrameFamily.Status, resultCheckFrameFamily.ErrorMsg));

            var resultCheckBeamFamilies = AreFamiliesForBeamAreSuitable();
            checkResultList.Add((_dictionary.View_BeamsFamiliesChecking, resultCheckBeamFamilies.Status, resultCheckBeamFamilies.ErrorMsg));

            var resultCheckRackFamilies = AreFamiliesForRacksAreSuitable();
            checkResultList.Add((_dictionary.View_RacksFamiliesChecking, resultCheckRackFamilies.Status, resultCheckRackFamilies.ErrorMsg));

            var resultCheckPanelTypes = ArePanelTypesAreSuitable();
            checkResultList.Add((_dictionary.View_PanelTypesChecking, resultCheckPanelTypes.Status, resultCheckPanelTypes.ErrorMsg));

            return checkResultList;
        }

        /// <summary>
        /// Stops at the first family name that no loaded symbol belongs to; the message does not
        /// say which one. An empty list passes.
        /// </summary>
        private (bool Status, string ErrorMsg) CheckFamiliesAreInProject(IEnumerable<string> necessaryRFAs)
        {
            var symbols = new FilteredElementCollector(_doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>();
            foreach (var rfa in necessaryRFAs)
            {
                if (!symbols.Any(x => x.FamilyName == rfa))
                    return (false, familiesAreNotExistErrorMsg);
            }
            return (true, string.Empty);
        }

        /// <summary>
        /// The parameter check reads the point instance; the line instance is placed from (0,0,0)
        /// to (10,10,0) and removed with it.
        /// </summary>
        private (bool Status, string ErrorMsg) AreFamiliesForFrameAreSuitable()
        {
            var result = (Status: true, ErrorMsg: string.Empty);
            try
            {
                ElementService.CreateTransaction(_doc, _dictionary.Tr_CheckFrame, () =>
                {
                    var line = Line.CreateBound(new XYZ(), new XYZ(10, 10, 0));
                    var symbols = new FilteredElementCollector(_doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>();
                    // If either family is missing, FirstOrDefault gives null and the Activate call
                    // on it throws a NullReferenceException.
                    var pointSymbol = symbols.FirstOrDefault(x => x.FamilyName == ElementService.FramePointFamilyName);
                    var lineSymbol = symbols.FirstOrDefault(x => x.FamilyName == ElementService.FrameLineFamilyName);
                    // Revit requires a symbol to be active before instances of it can be placed.
                    lineSymbol.Activate();
                    pointSymbol.Activate();
                    var lineSample = _doc.Create.NewFamilyInstance(line, lineSymbol, _firstlevel, StructuralType.NonStructural);
                    var pointSample = _doc.Create.NewFamilyInstance(new XYZ(), pointSymbol, _firstlevel, StructuralType.NonStructural);
                    result = CheckParameters(pointSample, _parameterNamesForFrameCreation);
                    // Deleted only after the parameters are read, since the check needs the live
                    // instances.
                    _doc.Delete(lineSample.Id);
                    _doc.Delete(pointSample.Id);
                });
            }
            catch (Exception e)
            {
                result = (Status: false, ErrorMsg: e.Message);
            }
            return result;
        }

        /// <summary>
        /// Checks every beam type by placing one at the origin. With no beam types it fails at
        /// once, before any transaction is opened.
        /// </summary>
        private (bool Status, string ErrorMsg) AreFamiliesForBeamAreSuitable()
        {
            // Captured by the lambda and overwritten for each type; when all pass it holds the
            // last type's (true, empty) result.
            var result = (Status: true, ErrorMsg: string.Empty);
            try
            {
                var allFamilySymbols = ElementService.GetAllBeamSymbols(_doc).ToList();
                if (!allFamilySymbols.Any())
                    return (false, familiesAreNotExistErrorMsg);
                ElementService.CreateTransaction(_doc, _dictionary.Tr_CheckBeams, () =>
                {
                    foreach (var familySymbol in allFamilySymbols)
                    {
                        familySymbol.Activate();
                        var beam = ElementService.CreateBeam(_doc, familySymbol, _firstlevel, new XYZ(), StructuralType.NonStructural);
                        // The first type that fails is reported.
                        result = CheckParameters(beam, _parameterNamesForBeamCreation);
                        _doc.Delete(beam.Id);
                        if (!result.Status)
                            break;
                    }
                });
            }
            catch (Exception e)
            {
                result = (Status: false, ErrorMsg: e.Message);
            }
            return result;
        }

        /// <summary>
        /// Same procedure as the beam check, over rack types and the rack parameter names.
        /// </summary>
        private (bool Status, string ErrorMsg) AreFamiliesForRacksAreSuitable()
        {
            var result = (Status: true, ErrorMsg: string.Empty);
            try
            {
                var allFamilySymbols = ElementService.GetAllRackSymbols(_doc).ToList();
                if (!allFamilySymbols.Any())
                    return (false, familiesAreNotExistErrorMsg);
                ElementService.CreateTransaction(_doc, _dictionary.Tr_CheckRacks, () =>
                {
                    foreach (var familySymbol in allFamilySymbols)
                    {
                        familySymbol.Activate();
                        var rack = ElementService.CreateRack(_doc, familySymbol, _firstlevel, new XYZ(), StructuralType.NonStructural);
                        // As with beams, the first rack type that fails is reported.
                        result = CheckParameters(rack, _parameterNamesForRackCreation);
                        _doc.Delete(rack.Id);
                        if (!result.Status)
                            break;
                    }
                });
            }
            catch (Exception e)
            {
                result = (Status: false, ErrorMsg: e.Message);
            }
            return result;
        }

        /// <summary>
        /// Panel types are checked directly without placing instances, so no symbol is activated
        /// here.
        /// </summary>
        private (bool Status, string ErrorMsg) ArePanelTypesAreSuitable()
        {
            var result = (Status: true, ErrorMsg: string.Empty);
            try
            {
                var allFamilySymbols = ElementService.GetAllPanelTypes(_doc).ToList();
                if (!allFamilySymbols.Any())
                    return (false, familiesAreNotExistErrorMsg);
                ElementService.CreateTransaction(_doc, _dictionary.Tr_CheckPanels, () =>
                {
                    foreach (var familySymbol in allFamilySymbols)
                    {
                        // Passes false as the allSource flag; the first panel type that fails is
                        // reported.
                        result = CheckParameters(familySymbol, _parameterNamesForPanelCreation, false);
                        if (!result.Status)
                            break;
                    }
                });
            }
            catch (Exception e)
            {
                result = (Status: false, ErrorMsg: e.Message);
            }
            return result;
        }

        /// <summary>
        /// Gathers every missing name instead of stopping at the first. If a frame point lacks its
        /// one required parameter, the result is false with one message line naming it and the
        /// element. An empty list gives (true, empty).
        /// </summary>
        private (bool Status, string ErrorMsg) CheckParameters(Element element, IEnumerable<string> parameters)
        {
            string errorMessage = string.Empty;
            var result = true;
            foreach (var name in parameters)
            {
                var p = ElementService.GetParameter(element, name);
                if (p == null)
                {
                    errorMessage += string.Format(parameterIsNotExistErrorMsg, name, element.Name);
                    result = false;
                }
            }
            return (result, errorMessage);
        }

        /// <summary>
        /// Same as the overload above, but each parameter is found by its GUID, with allSource
        /// passed to the lookup, and reported by its ADSK_ name.
        /// </summary>
        private (bool Status, string ErrorMsg) CheckParameters(Element element, IEnumerable<ParameterCast> parameters, bool allSource)
        {
            string errorMessage = string.Empty;
            var result = true;
            foreach (var name in parameters)
            {
                var p = ElementService.GetParameter(element, name.ADSK_Id, allSource);
                if (p == null)
                {
                    errorMessage += string.Format(parameterIsNotExistErrorMsg, name.ADSK_Name, element.Name);
                    result = false;
                }
            }
            return (result, errorMessage);
        }
    }
}
