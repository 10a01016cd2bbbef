// Stand-in for Autodesk Revit's API: the creation methods of a document.
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Creation
{
    /// <summary>
    /// Makes elements in its document; each call is a model change.
    /// </summary>
    public class Document
    {
        private readonly Autodesk.Revit.DB.Document _document;

        internal Document(Autodesk.Revit.DB.Document document)
        {
            _document = document;
        }

        /// <summary>
        /// An instance at the point on the level; its elevation and base offset are the point's
        /// height above the level.
        /// </summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            CheckPlacement(symbol, level);
            if (location == null)
                throw new ArgumentNullException(nameof(location));
            return Add(new FamilyInstance(symbol, level, level, new LocationPoint(location, 0), location.Z - level.Elevation));
        }

        /// <summary>
        /// An instance along the curve on the level; its elevation is the curve start's height
        /// above the level.
        /// </summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            CheckPlacement(symbol, level);
            if (curve == null)
                throw new ArgumentNullException(nameof(curve));
            return Add(new FamilyInstance(symbol, level, level, new LocationCurve(curve), curve.GetEndPoint(0).Z - level.Elevation));
        }

        /// <summary>
        /// An instance hosted by the referenced element (a level's plane) at the point, turned
        /// towards the reference direction in plan.
        /// </summary>
        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            if (reference == null)
                throw new ArgumentNullException(nameof(reference));
            if (location == null)
                throw new ArgumentNullException(nameof(location));
            if (referenceDirection == null)
                throw new ArgumentNullException(nameof(referenceDirection));
            var host = _document.GetElement(reference.ElementId) ?? throw new ArgumentException("The reference does not lead to an element.", nameof(reference));
            var level = host as Level ?? _document.GetElement(host.LevelId) as Level;
            CheckPlacement(symbol, null);
            var rotation = Math.Atan2(referenceDirection.Y, referenceDirection.X);
            return Add(new FamilyInstance(symbol, level, host, new LocationPoint(location, rotation), location.Z - (level?.Elevation ?? 0)));
        }

        /// <summary>
        /// A roof over the closed footprint on the level; the mapping gets one model curve per
        /// footprint edge.
        /// </summary>
        public FootPrintRoof NewFootPrintRoof(CurveArray footPrint, Level level, RoofType roofType, out ModelCurveArray footPrintToModelCurvesMapping)
        {
            if (footPrint == null)
                throw new ArgumentNullException(nameof(footPrint));
            if (level == null)
                throw new ArgumentNullException(nameof(level));
            if (roofType == null)
                throw new ArgumentNullException(nameof(roofType));
            _document.EnsureModifiable();
            var curves = footPrint.ToList();
            var roof = new FootPrintRoof(level, roofType, curves);
            _document.AddCreated(roof);
            footPrintToModelCurvesMapping = new ModelCurveArray();
            foreach (var curve in curves)
            {
                var modelCurve = new ModelCurve(_document, curve);
                _document.AddCreated(modelCurve);
                footPrintToModelCurvesMapping.Append(modelCurve);
            }
            roof.Initialize(footPrintToModelCurvesMapping);
            return roof;
        }

        /// <summary>
        /// A hole through the roof bounded by the closed profile.
        /// </summary>
        public Opening NewOpening(Element hostElement, CurveArray profile, bool perpendicularFace)
        {
            if (hostElement == null)
                throw new ArgumentNullException(nameof(hostElement));
            if (profile == null)
                throw new ArgumentNullException(nameof(profile));
            _document.EnsureModifiable();
            if (hostElement is not FootPrintRoof roof)
                throw new ArgumentException("Openings are cut in footprint roofs only.", nameof(hostElement));
            var opening = new Opening(roof, GeometryUtil.ToPlan(GeometryUtil.LoopToPolygon(profile)));
            _document.AddCreated(opening);
            roof.RegenerateGrid();
            return opening;
        }

        /// <summary>
        /// A dimension in the view along the line over at least two references.
        /// </summary>
        public Dimension NewDimension(Autodesk.Revit.DB.View view, Line line, ReferenceArray references)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            if (line == null)
                throw new ArgumentNullException(nameof(line));
            if (references == null)
                throw new ArgumentNullException(nameof(references));
            _document.EnsureModifiable();
            if (references.Size < 2 || references.Any(x => x == null || _document.GetElement(x.ElementId) == null))
                throw new ArgumentException("A dimension needs at least two valid references.", nameof(references));
            var copy = new ReferenceArray();
            foreach (var reference in references)
                copy.Append(reference);
            var dimension = new Dimension(view, line, copy);
            _document.AddCreated(dimension);
            return dimension;
        }

        private void CheckPlacement(FamilySymbol symbol, Level level)
        {
            _document.EnsureModifiable();
            if (symbol == null)
                throw new ArgumentNullException(nameof(symbol));
            if (!symbol.IsValidObject || symbol.Document != _document)
                throw new ArgumentException("The symbol is not in this document.", nameof(symbol));
            if (!symbol.IsActive)
                throw new ArgumentException("The symbol is not active.", nameof(symbol));
            if (level != null && level.Document != _document)
                throw new ArgumentException("The level is not in this document.", nameof(level));
        }

        private FamilyInstance Add(FamilyInstance instance)
        {
            _document.AddCreated(instance);
            return instance;
        }
    }
}
