using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using VALVANIA.Revit.RaisedFloor.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Revit.RaisedFloor.Tests
{
    /// <summary>
    /// Builds small models on the Revit stand-in, with families carrying the parameters the add-in
    /// reads (numbers set to 0, as Revit gives them).
    /// </summary>
    internal static class TestModel
    {
        public const double Mm = 1 / 304.8;

        public static Document Document(out Level level, out View view)
        {
            var document = new Document();
            level = new Level(document, "Level 1", 0);
            view = new ViewPlan(level, ViewType.FloorPlan);
            return document;
        }

        /// <summary>
        /// The closed rectangle from (x0, y0) to (x1, y1), in millimetres, counter-clockwise.
        /// </summary>
        public static List<Curve> Rectangle(double x0, double y0, double x1, double y1)
        {
            var corners = new[] { new XYZ(x0, y0, 0), new XYZ(x1, y0, 0), new XYZ(x1, y1, 0), new XYZ(x0, y1, 0) }.Select(x => x * Mm).ToArray();
            return corners.Select((x, i) => (Curve)Line.CreateBound(x, corners[(i + 1) % corners.Length])).ToList();
        }

        public static Room Room(Level level, params List<Curve>[] loops)
        {
            return new Room(level, loops.Cast<IList<Curve>>().ToList());
        }

        public static void InTransaction(Document document, Action action)
        {
            ElementService.CreateTransaction(document, "test", action);
        }

        /// <summary>
        /// VALVANIA_Line (curve based) and VALVANIA_Point (level based, with its height).
        /// </summary>
        public static (FamilySymbol line, FamilySymbol point) FrameSymbols(Document document)
        {
            var line = new Family(document, ElementService.FrameLineFamilyName, FamilyPlacementType.CurveBased, BuiltInCategory.OST_GenericModel);
            var point = new Family(document, ElementService.FramePointFamilyName, FamilyPlacementType.OneLevelBased, BuiltInCategory.OST_GenericModel);
            point.AddInstanceParameter(ElementService.PointHeightParameterName, StorageType.Double, null, 0.0);
            return (new FamilySymbol(line, line.Name), new FamilySymbol(point, point.Name));
        }

        /// <summary>
        /// A rack type with its heights (H left out when asked) and its join.
        /// </summary>
        public static FamilySymbol RackSymbol(Document document, string familyName, string typeName, bool withH = true)
        {
            var family = new Family(document, familyName, FamilyPlacementType.OneLevelBased, BuiltInCategory.OST_GenericModel);
            family.AddInstanceParameter(ElementService.RackHeightParameterName, StorageType.Double, null, 0.0);
            if (withH)
                family.AddInstanceParameter(ElementService.RackAdditionalHeightParameterName, StorageType.Double, null, 0.0);
            var symbol = new FamilySymbol(family, typeName);
            symbol.AddParameter(ElementService.RackJoinCountParameterName, StorageType.Double, 1.0);
            symbol.AddParameter(ElementService.RackJoinTypeParameterName, StorageType.String, "Опора " + typeName);
            symbol.AddParameter(ElementService.RackJoinUnitsParameterName, StorageType.String, "шт.");
            return symbol;
        }

        /// <summary>
        /// A work plane based beam type with its length, section (height left out when asked) and
        /// end offsets.
        /// </summary>
        public static FamilySymbol BeamSymbol(Document document, string familyName, string typeName, bool withSectionHeight = true)
        {
            var family = new Family(document, familyName, FamilyPlacementType.WorkPlaneBased, BuiltInCategory.OST_GenericModel);
            family.AddInstanceParameter(ElementService.BeamLengthParameterName, StorageType.Double, null, 0.0);
            family.AddInstanceParameter(ElementService.BeamStartOffsetParameterName, StorageType.Double, null, 0.0);
            family.AddInstanceParameter(ElementService.BeamEndOffsetParameterName, StorageType.Double, null, 0.0);
            var symbol = new FamilySymbol(family, typeName);
            if (withSectionHeight)
                symbol.AddParameter(ElementService.BeamSectionHeightParameterName, StorageType.Double, 41 * Mm);
            symbol.AddParameter(ElementService.BeamSectionWidthParameterName, StorageType.Double, 41 * Mm);
            return symbol;
        }

        /// <summary>
        /// A plain roof type and the raised floor's glazing type, whose panels are 30 mm thick.
        /// </summary>
        public static RoofType RaisedFloorType(Document document, string panelTypeName = "VALVANIA_Panel")
        {
            new RoofType(document, "Basic Roof 300", "Basic Roof");
            var panelType = new PanelType(document, panelTypeName, 30 * Mm);
            return new RoofType(document, "VALVANIA_F_600", ElementService.SlopedGlazingRoofTypeName[1], panelType);
        }
    }
}
