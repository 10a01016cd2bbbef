/*
 * Holds the naming conventions and Revit helpers for the raised-floor tools. Shared-parameter
 * descriptors, family-name prefixes and parameter names tie the code to specific families.
 * Collectors use those names to find frame assemblies and rack, beam, floor and panel types. Other
 * helpers place racks and beams and set their parameters, and report readers pull specification
 * values from an instance with a fallback to its type. All lengths are Revit feet, converted
 * through FootUnitsConverterValue, and the methods that change the model need an open transaction,
 * such as the one CreateTransaction wraps around an action.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using VALVANIA.Revit.RaisedFloor.Common.Models;
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

namespace VALVANIA.Revit.RaisedFloor.Common;

/// <summary>
/// Almost every member is static; only GetAllFrames and GetFrame need an instance of the class.
/// </summary>
internal class ElementService
{
    /// <summary>
    /// Static field initializers run in textual order, so PrefixName must stay above the
    /// family-name and assembly-id fields that interpolate it.
    /// </summary>
    public static string PrefixName = "VALVANIA";

    #region Parameters
    /// <summary>
    /// Shared-parameter descriptors; the report readers below look each one up through its ADSK_Id
    /// Guid, so the display names play no part in those lookups.
    /// </summary>
    public static ParameterCast NumberParameter = new("Позиция", "Номер", new Guid("ae8ff999-1f22-4ed7-ad33-61503d85f0f4"));
    public static ParameterCast MarkParameter = new("Марка", "Марка", new Guid("2204049c-d557-4dfc-8d70-13f19715e46d"));
    public static ParameterCast VendorCodeParameter = new("Артикул", "Артикул", new Guid("4c8616ae-f971-480b-92c6-91d1cb2a82f0"));
    public static ParameterCast DesignationParameter = new("Обозначение", "Обозначение", new Guid("9c98831b-9450-412d-b072-7d69b39f4029"));
    public static ParameterCast ElementCodeParameter = new("Код изделия", "Код изделия", new Guid("2fd9e8cb-84f3-4297-b8b8-75f444e124ed"));
    public static ParameterCast CompanyParameter = new("Завод-изготовитель", "Завод-изготовитель", new Guid("a8cdbf7b-d60a-485e-a520-447d2055f351"));
    public static ParameterCast NameParameter = new("Наименование", "Наименование", new Guid("e6e0f5cd-3e26-485b-9342-23882b20eb43"));
    public static ParameterCast CountParameter = new("Количество", "Кол.", new Guid("8d057bb3-6ccd-4655-9165-55526691fe3a"));
    public static ParameterCast UnitsParameter = new("Единица измерения", "Ед. изм.", new Guid("4289cb19-9517-45de-9c02-5a74ebf5c86d"));
    public static ParameterCast MassParameter = new("Масса", "Масса", new Guid("32989501-0d17-4916-8777-da950841c6d7"));
    public static ParameterCast MassTextParameter = new("Масса_Текст", "Масса_Текст", new Guid("a8832df7-0302-4a63-a6e1-47a01632b987"));
    public static ParameterCast NotesParameter = new("Примечание", "Примечание", new Guid("a85b7661-26b0-412f-979c-66af80b4b2c3"));
    public static ParameterCast MaterialParameter = new("Материал", "Материал", new Guid("8b5e61a2-b091-491c-8092-0b01a55d4f44"));
    public static ParameterCast LengthParameter = new("Размер_Длина", "Длина", new Guid("748a2515-4cc9-4b74-9a69-339a8d65a212"));

    #endregion
    #region Family names
    /// <summary>
    /// The line and point names are compared exactly, while the rack, beam and floor prefixes are
    /// matched with Contains, so they can appear anywhere in a family or type name.
    /// </summary>
    public static string FrameLineFamilyName = $"{PrefixName}_Line";
    public static string FramePointFamilyName = $"{PrefixName}_Point";
    public static string RackFamilyPrefix = $"{PrefixName}_R";
    public static string BeamFamilyPrefix = $"{PrefixName}_B";
    public static string RaisedFloorFamilyPrefix = $"{PrefixName}_F";

    /// <summary>
    /// These names go to LookupParameter, so they must match the family parameter names exactly.
    /// </summary>
    public static string PointHeightParameterName = "height";
    public static string RackHeightParameterName = "Требуемая высота";
    public static string RackAdditionalHeightParameterName = "H";
    public static string RackJoinTypeParameterName = "join_type";
    public static string RackJoinCountParameterName = "join_count";
    public static string RackJoinUnitsParameterName = "join_units";
    public static string RackJoinVendorCodeParameterName = "join_code";
    public static string RackJoinMassParameterName = "join_mass";
    public static string BeamLengthParameterName = "L";
    public static string BeamReportLengthParameterName = "ADSK_Размер_Длина";
    public static string BeamIsDoubleSectionParameterName = "Двойной";
    public static string BeamSectionHeightParameterName = "section_height";
    public static string BeamSectionWidthParameterName = "section_width";
    public static string BeamStartOffsetParameterName = "Начало_смещение";
    public static string BeamEndOffsetParameterName = "Конец_смещение";

    /// <summary>
    /// Frames are found by assembly type names that start with this id; the units text is compared
    /// with an exact string match.
    /// </summary>
    public static string ElementAssemblyId = $"{PrefixName}_assembly";
    public static string ElementUnitsText = "шт.";
    #endregion
    #region Parameters BuiltIn
    public static BuiltInParameter ParameterForMark = BuiltInParameter.ALL_MODEL_MARK;
    public static BuiltInParameter ParameterForComment = BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS;
    #endregion

    /// <summary>
    /// Millimetres per foot; Revit internal lengths are in feet.
    /// </summary>
    public static double FootUnitsConverterValue = 304.8;
    /// <summary>
    /// 25 mm expressed in feet.
    /// </summary>
    public static double RackAdditionalHeightOffsetValue = 25 / FootUnitsConverterValue;

    public static string[] SlopedGlazingRoofTypeName = new string[] { "Наклонное остекление", "Sloped Glazing" };

    /// <summary>
    /// Returns a lazy query, so each enumeration runs the collector again against the current
    /// document state.
    /// </summary>
    public IEnumerable<AssemblyInstance> GetAllFrames(Document document)
    {
        return new FilteredElementCollector(document)
            .OfClass(typeof(AssemblyInstance))
            .Cast<AssemblyInstance>()
            .Where(x => x.AssemblyTypeName.StartsWith(ElementAssemblyId));
    }

    /// <param name="frameId">Уникальное имя каркаса</param>
    public AssemblyInstance GetFrame(Document document, string frameId)
    {
        // Requires an exact match on the full assembly type name; gives null when no frame
        // matches, and the first in collector order when several do.
        return GetAllFrames(document).FirstOrDefault(x => x.AssemblyTypeName == frameId);
    }

    public static IEnumerable<FamilySymbol> GetAllRackSymbols(Document document)
    {
        return new FilteredElementCollector(document)
            .OfClass(typeof(FamilySymbol))
            .WhereElementIsElementType()
            .Cast<FamilySymbol>()
            .Where(x => x.FamilyName.Contains(RackFamilyPrefix));
    }

    public static IEnumerable<FamilySymbol> GetAllBeamSymbols(Document document)
    {
        return new FilteredElementCollector(document)
            .OfClass(typeof(FamilySymbol))
            .WhereElementIsElementType()
            .Cast<FamilySymbol>()
            .Where(x => x.FamilyName.Contains(BeamFamilyPrefix));
    }

    /// <summary>
    /// Unlike the rack and beam lookups, this one matches the roof type's own Name, not a family
    /// name.
    /// </summary>
    public static IEnumerable<RoofType> GetAllRaisedFloorAsRoofSymbols(Document document)
    {
        return new FilteredElementCollector(document)
            .OfClass(typeof(RoofType))
            .WhereElementIsElementType()
            .Cast<RoofType>()
            .Where(x => x.Name.Contains(RaisedFloorFamilyPrefix));
    }

    /// <summary>
    /// Matches the bare prefix, so any panel type whose name contains it is returned.
    /// </summary>
    public static IEnumerable<PanelType> GetAllPanelTypes(Document document)
    {
        return new FilteredElementCollector(document)
            .OfClass(typeof(PanelType))
            .WhereElementIsElementType()
            .Cast<PanelType>()
            .Where(x => x.Name.Contains(PrefixName));
    }

    public static void SetHeightForElementAsRack(FamilyInstance rack, double height)
    {
        // Both parameters are required; a missing one throws after any earlier Set has already
        // run.
        if (rack.LookupParameter(RackHeightParameterName) is not Parameter rackHeightParameter)
            throw new Exception($"Not found parameter {RackHeightParameterName}");

        rackHeightParameter.Set(height);

        if (rack.LookupParameter(RackAdditionalHeightParameterName) is not Parameter rackAdditionalHeightParameter)
            throw new Exception($"Not found parameter {RackAdditionalHeightParameterName}");

        // Must follow the required height, since the additional height is derived from that same
        // value.
        rackAdditionalHeightParameter.Set(GetHeightForRack(height));
    }

    public static void SetOffsetForElementAsRack(FamilyInstance rack, double offset)
    {
        // A rack without this built-in parameter gives null here, and the Set call below then
        // throws.
        var point = rack.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM);
        point.Set(offset);
    }

    private static double GetHeightForRack(double height, RackType rackType = RackType.Common)
    {
        // Catalogue heights are in millimetres while Revit works in feet, so the value is
        // converted before comparing and back after.
        height *= FootUnitsConverterValue;

        // Only the Common rack type is looked up, because the sole caller passes no rack type.
        var rackHeights = new RackService().RackHeightsByType[rackType];
        // Picks the largest catalogue height not above the requested one, in millimetres; if none
        // fits, LastOrDefault gives 0. Example: 300 mm requested against 250 and 350 gives 250 mm.
        var value = rackHeights.Where(x => x <= height).LastOrDefault() / FootUnitsConverterValue;
        return value;
    }

    private static double RoundValueToFiveMillimeters(double value)
    {
        value *= FootUnitsConverterValue;
        // Rounding to whole millimetres first keeps the remainder an integer from 0 to 4.
        value = Math.Round(value);
        var offset = value % 5;
        if (offset == 0)
            return value / FootUnitsConverterValue;

        // Snaps to the nearest multiple of 5 mm: a remainder of 4 rounds up, 1 to 3 round down.
        // Example: 123 mm gives 125, 122 gives 120.
        offset = offset > 3 ? 5 - offset : -offset;
        value = (value + offset) / FootUnitsConverterValue;
        return value;
    }

    public static FamilyInstance CreateBeam(Document document, FamilySymbol selectedBeamType, Level placementLevel, XYZ basePoint, StructuralType structuralType)
    {
        // The result stays null for any placement type other than the two handled below.
        FamilyInstance beam = null;
        // Placement differs by family type; any other placement type returns null without creating
        // anything.
        if (selectedBeamType.Family.FamilyPlacementType == FamilyPlacementType.OneLevelBased)
        {
            // Level-based placement puts the symbol at the base point on the given level, with the
            // requested structural type.
            beam = document.Create.NewFamilyInstance(
                basePoint,
                selectedBeamType,
                placementLevel,
                structuralType);
        }
        else if (selectedBeamType.Family.FamilyPlacementType == FamilyPlacementType.WorkPlaneBased)
        {
            // Work-plane families are hosted on the level plane and oriented along X.
            var level = placementLevel.GetPlaneReference();
            var vector = XYZ.BasisX;
            beam = document.Create.NewFamilyInstance(
                level,
                basePoint,
                vector,
                selectedBeamType);
        }
        return beam;
    }

    /// <summary>
    /// No placement-type check is made here: the level-based overload is used whatever the rack
    /// family's placement type is.
    /// </summary>
    public static FamilyInstance CreateRack(Document document, FamilySymbol selectedRackType, Level placementLevel, XYZ point, StructuralType structuralType)
    {
        return document.Create.NewFamilyInstance(
            point,
            selectedRackType,
            placementLevel,
            structuralType);
    }

    public static void SetOffsetForElement(FamilyInstance element, double height)
    {
        // This offset is the distance from the host plane, in feet; it is required, and its
        // absence throws before any change is made.
        var point = element.get_Parameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM);
        if (point == null)
            throw new Exception($"Not found parameter {BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM}");

        point.Set(height);
    }

    public static void SetLengthForElementAsBeam(FamilyInstance beam, double length)
    {
        // The length is set in feet on the instance parameter L, and a missing L throws.
        if (beam.LookupParameter(BeamLengthParameterName) is not Parameter beamLengthParameter)
            throw new Exception($"Not found parameter {BeamLengthParameterName}");

        beamLengthParameter.Set(length);
    }

    public static void RotateElementAsBeam(FamilyInstance beam, XYZ basePoint, double radians)
    {
        // Vertical axis through the base point, so the beam turns in plan. The angle is in
        // radians, as RotateElement takes it.
        var line = Line.CreateBound(basePoint, basePoint + XYZ.BasisZ);
        // The document is taken from the beam itself, so callers pass only the element.
        ElementTransformUtils.RotateElement(beam.Document, beam.Id, line, radians);
    }

    public static BitmapImage GetImageFromSymbol(FamilySymbol symbol, int width, int height)
    {
        System.Drawing.Bitmap bitmap = null;
        // An id of -1 is Revit's invalid element id, which means no type image is assigned.
        var id = symbol.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_IMAGE).AsElementId();
        // A type image set on the symbol wins; otherwise Revit renders a preview at the requested
        // size.
        if (id != null && id.IntegerValue != -1 && symbol.Document.GetElement(id) is ImageType image)
        {
            bitmap = image.GetImage();
        }
        else
        {
            bitmap = symbol.GetPreviewImage(new System.Drawing.Size(width, height));
        }
        // The GDI bitmap is disposed once it has been copied into the WPF image.
        using (bitmap)
        using (var stream = new MemoryStream())
        {
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
            // Rewinding is required because Save leaves the position at the end, and the decoder
            // reads from the current position.
            stream.Position = 0;
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = stream;
            // OnLoad reads the whole stream during EndInit, so the image stays usable after the
            // stream is disposed.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            return bitmapImage;
        }
    }

    #region Frame methods

    /// <summary>
    /// Both frame marker families are searched in the Generic Model category.
    /// </summary>
    private static BuiltInCategory _linesBuiltInCategory = BuiltInCategory.OST_GenericModel;
    public static FamilySymbol GetLineFamilySymbol(Document document)
    {
        // The line marker must be curve-based and the point marker level-based, and each must also
        // have the exact family name; otherwise null is returned.
        return GetFamilySymbol(document, _linesBuiltInCategory, x => x.Family.FamilyPlacementType == FamilyPlacementType.CurveBased, FrameLineFamilyName);
    }

    public static FamilySymbol GetPointFamilySymbol(Document document)
    {
        return GetFamilySymbol(document, _linesBuiltInCategory, x => x.Family.FamilyPlacementType == FamilyPlacementType.OneLevelBased, FramePointFamilyName);
    }

    /// <summary>
    /// Invalid objects, such as deleted elements, are skipped before their ids are added; the same
    /// assembly is returned so that calls can be chained.
    /// </summary>
    public static AssemblyInstance AddElementsToAssembly(AssemblyInstance assembly, IEnumerable<Element> elements)
    {
        assembly.AddMemberIds(
            elements
                .Where(x => x.IsValidObject)
                .Select(x => x.Id)
                .ToList());
        return assembly;
    }

    /// <summary>
    /// A frame counts as built once it holds any member other than the line and point marker
    /// families.
    /// </summary>
    public static bool IsAlreadyBuildFrame(AssemblyInstance assembly)
    {
        // Returns true at the first member whose Name matches neither marker name, so an empty
        // assembly gives false.
        foreach (var elementId in assembly.GetMemberIds())
        {
            var element = assembly.Document.GetElement(elementId);
            if (element.Name != FrameLineFamilyName && element.Name != FramePointFamilyName)
                return true;
        }
        return false;
    }
    #endregion
    #region Report methods
    public static double GetPanelThickness(Document document, FootPrintRoof floor)
    {
        CurtainGrid curtainGrid = null;
        // Uses the first curtain grid; returns 0 when there is no grid, no panel, or no thickness
        // parameter.
        foreach (var item in floor.CurtainGrids)
        {
            if (item != null && item is CurtainGrid grid)
            {
                curtainGrid = grid;
                break;
            }
        }
        // FirstOrDefault on the panel id collection yields null when there is no grid or the grid
        // has no panels, so both cases fall through to 0.
        var panelId = curtainGrid?.GetPanelIds().FirstOrDefault();
        if (panelId != null)
        {
            var panel = document.GetElement(panelId) as Panel;
            // The thickness is read from the panel's type, not the panel, and comes back in feet.
            var panelThickness = panel.PanelType.get_Parameter(BuiltInParameter.CURTAIN_WALL_SYSPANEL_THICKNESS)?.AsDouble() ?? 0;
            return panelThickness;
        }
        return 0;
    }

    public static double GetBeamSectionHeight(FamilySymbol beamType)
    {
        // An explicit section height counts only when the parameter exists and has a value;
        // otherwise the default below applies.
        if (beamType.LookupParameter(BeamSectionHeightParameterName) is Parameter sectionHeightParameter && sectionHeightParameter.HasValue)
            return sectionHeightParameter.AsDouble();

        // Without an explicit section height, the default is 41 mm, doubled for a double-section
        // beam.
        var sectionHeight = 41 / FootUnitsConverterValue;
        // The double-section flag is read as an integer where 1 means on. Example: 41 / 304.8 ≈
        // 0.1345 ft, doubled to ≈ 0.269 ft (82 mm).
        if (beamType.LookupParameter(BeamIsDoubleSectionParameterName)?.AsInteger() == 1)
            return sectionHeight * 2;

        return sectionHeight;
    }

    public static double GetBeamSectionWidth(FamilySymbol beamType)
    {
        // As with height, an unset width falls back to 41 mm (≈ 0.1345 ft), with no doubling for
        // double sections.
        if (beamType.LookupParameter(BeamSectionWidthParameterName) is Parameter sectionWidthParameter && sectionWidthParameter.HasValue)
            return sectionWidthParameter.AsDouble();

        return 41 / FootUnitsConverterValue;
    }

    public static void SetBeamStartOffset(FamilyInstance beam, double offset)
    {
        // The offset is in feet, and a family without this parameter throws.
        if (beam.LookupParameter(BeamStartOffsetParameterName) is not Parameter parameter)
            throw new Exception($"Not found parameter {BeamStartOffsetParameterName}");

        parameter.Set(offset);
    }

    public static void SetBeamEndOffset(FamilyInstance beam, double offset)
    {
        // Mirrors SetBeamStartOffset for the other end; a missing parameter throws.
        if (beam.LookupParameter(BeamEndOffsetParameterName) is not Parameter parameter)
            throw new Exception($"Not found parameter {BeamEndOffsetParameterName}");

        parameter.Set(offset);
    }
    #endregion

    private static FamilySymbol GetFamilySymbol(Document document, BuiltInCategory category, Func<FamilySymbol, bool> conditionFunc, string familyName)
    {
        // The caller's condition runs before the name check, and null comes back when no symbol in
        // the category passes both.
        return new FilteredElementCollector(document)
            .OfClass(typeof(FamilySymbol))
            .OfCategory(category)
            .Cast<FamilySymbol>()
            .FirstOrDefault(x => conditionFunc.Invoke(x) && x.FamilyName == familyName);
    }

    /// <summary>
    /// Beams counted by length return metres with the margin applied. Example: 3000 mm with 10 %
    /// gives 3.3. Everything else counts as one piece plus the margin.
    /// </summary>
    public static double GetCount(Element instance, double percent = 0, bool isJoin = false)
    {
        // Join counts come from the rack's join parameters instead of the element itself.
        if (isJoin)
            return GetCountOfJoinRack(instance, percent);
        // Beams whose units are "шт." are counted per piece, not per metre.
        if (instance.Document.GetElement(instance.GetTypeId()) is ElementType elementType && elementType.FamilyName.StartsWith(BeamFamilyPrefix) && !IsCountByPiece(instance))
            return (instance.get_Parameter(LengthParameter.ADSK_Id)?.AsDouble() ?? 0) * FootUnitsConverterValue * (1 + percent / 100) / 1000;
        // Non-beam elements count as one piece. Example: a 5 % margin gives 1.05.
        return 1 * (1 + percent / 100);
    }

    public static bool IsCountByPiece(Element instance)
    {
        // Compares the units text exactly with ElementUnitsText.
        return GetParameter(instance, UnitsParameter.ADSK_Id)?.AsString() == ElementUnitsText;
    }

    public static ParameterVM GetNumber(Element instance)
    {
        // The number is read from the instance, or from the type when unset there; it may be null
        // and is passed on unchanged.
        var param = GetParameter(instance, NumberParameter.ADSK_Id);
        return new ParameterVM(param);
    }

    /// <summary>
    /// Falls back from vendor code to element code, then to mark, taking the first one that is
    /// non-empty.
    /// </summary>
    public static ParameterVM GetVendorCode(Element instance, bool isJoin)
    {
        // Join rows take their code from the rack's join parameter by name, skipping the fallback
        // chain.
        if (isJoin)
            return new ParameterVM(GetParameter(instance, RackJoinVendorCodeParameterName));
        var param = GetParameter(instance, VendorCodeParameter.ADSK_Id);
        // A missing parameter and an empty string are handled alike, and the mark is taken at the
        // end even if it is empty too.
        if (string.IsNullOrEmpty(param?.AsString()))
        {
            param = GetParameter(instance, ElementCodeParameter.ADSK_Id);
            if (string.IsNullOrEmpty(param?.AsString()))
                param = GetParameter(instance, MarkParameter.ADSK_Id);
        }
        return new ParameterVM(param);
    }

    public static ParameterVM GetName(Element instance, bool isJoin)
    {
        // Join rows show the join type text in place of the element name.
        return new ParameterVM(isJoin ? GetParameter(instance, RackJoinTypeParameterName) : GetParameter(instance, NameParameter.ADSK_Id));
    }

    public static ParameterVM GetUnits(Element instance, bool isJoin = false)
    {
        // Join rows use the rack's own join units text, since a join is not measured like the
        // rack.
        return new ParameterVM(isJoin ? GetParameter(instance, RackJoinUnitsParameterName) : GetParameter(instance, UnitsParameter.ADSK_Id));
    }

    public static ParameterVM GetMass(Element instance, bool isJoin)
    {
        if (isJoin)
            return new ParameterVM(GetParameter(instance, RackJoinMassParameterName));
        // Join rows take their mass from the rack's join parameter by name.
        var param = GetParameter(instance, MassTextParameter.ADSK_Id);
        // The text mass takes priority; the numeric mass is used only when the text is missing or
        // empty.
        if (param == null || string.IsNullOrEmpty(param?.AsString()))
            param = GetParameter(instance, MassParameter.ADSK_Id);
        return new ParameterVM(param);
    }

    public static ParameterVM GetNotes(Element instance)
    {
        // Notes come from the instance, or from the type when unset there.
        var param = GetParameter(instance, NotesParameter.ADSK_Id);
        return new ParameterVM(param);
    }

    /// <summary>
    /// Reads the instance parameter first, then the type's when it is absent or unset, unless
    /// allSource is false.
    /// </summary>
    public static Parameter GetParameter(Element instance, Guid paramId, bool allSource = true)
    {
        var param = instance.get_Parameter(paramId);
        if (allSource)
        {
            // Type fallback happens when the instance lacks the parameter or it has no value. With
            // allSource false, the instance result is returned even if it is null.
            if (param == null || !param.HasValue)
                param = instance.Document.GetElement(instance.GetTypeId()).get_Parameter(paramId);
        }
        return param;
    }

    public static Parameter GetParameter(Element instance, string paramName)
    {
        // The by-name overload has no allSource switch, so it always falls back to the element's
        // type.
        var param = instance.LookupParameter(paramName);
        if (param == null || !param.HasValue)
            param = instance.Document.GetElement(instance.GetTypeId()).LookupParameter(paramName);
        return param;
    }

    public static void SetParameter(Parameter parameter, string value)
    {
        // Null or read-only parameters are ignored silently.
        if (parameter != null && !parameter.IsReadOnly)
            parameter.Set(value);
    }

    private static double GetCountOfJoinRack(Element element, double percent = 0)
    {
        // The join count is a number, and a missing one gives 0. Example: 4 joins with a 5 %
        // margin gives 4.2.
        return (GetParameter(element, RackJoinCountParameterName)?.AsDouble() ?? 0) * (1 + percent / 100);
    }

    public static string GetJoinTypeRack(Element element)
    {
        // A missing join type gives an empty string rather than null, so callers can compare or
        // group on it directly.
        return GetParameter(element, RackJoinTypeParameterName)?.AsString() ?? string.Empty;
    }

    private static string GetJoinUnitsRack(Element element)
    {
        // Like GetJoinTypeRack, this returns an empty string when the join units are absent.
        return GetParameter(element, RackJoinUnitsParameterName)?.AsString() ?? string.Empty;
    }

    /// <summary>
    /// Commits only if the action returns; if it throws, disposing the uncommitted transaction
    /// rolls it back.
    /// </summary>
    public static void CreateTransaction(Document doc, string name, Action action)
    {
        using (var transaction = new Transaction(doc, name))
        {
            transaction.Start();
            // A null action still commits, which leaves an empty transaction.
            action?.Invoke();
            transaction.Commit();
        }
    }
}
