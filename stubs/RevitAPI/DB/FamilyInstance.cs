// Stand-in for Autodesk Revit's API: a placed instance of a family type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An instance placed by a point or along a curve, on a level (its host, for level-based and
    /// level-hosted ones). It has its family's instance parameters and the built-in elevation,
    /// offset, mark and comment parameters.
    /// </summary>
    public class FamilyInstance : Element
    {
        private readonly Level _level;
        private readonly Location _location;

        internal FamilyInstance(FamilySymbol symbol, Level level, Element host, Location location, double offset)
            : base(symbol.Document, symbol.Category?.BuiltInCategory, null)
        {
            Symbol = symbol;
            _level = level;
            Host = host;
            _location = location;
            foreach (var (name, type, guid, value) in symbol.Family.InstanceParameters)
                AddFamilyParameter(name, type, guid, value);
            AddBuiltInParameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM, "Elevation from Level", StorageType.Double, offset);
            AddBuiltInParameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM, "Offset from Host", StorageType.Double, offset);
            AddBuiltInParameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, "Base Offset", StorageType.Double, offset);
            AddBuiltInParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, null);
            AddBuiltInParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, "Comments", StorageType.String, null);
        }

        public FamilySymbol Symbol { get; private set; }

        public Element Host { get; }

        public override Location Location => _location;

        public override ElementId LevelId => _level?.Id ?? ElementId.InvalidElementId;

        internal override string NameCore => Symbol.Name;

        internal override bool IsNameFromType => true;

        public override ElementId GetTypeId()
        {
            return Symbol.Id;
        }

        /// <summary>
        /// The box of the location: the point itself, or the curve's box.
        /// </summary>
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            switch (_location)
            {
                case LocationPoint point:
                    return GeometryUtil.BoxOf(new[] { point.Point });
                case LocationCurve curve:
                    return GeometryUtil.BoxOf(curve.Curve.ExtremePoints());
                default:
                    return null;
            }
        }

        /// <summary>
        /// One geometry instance; for an instance placed along a curve its symbol geometry holds
        /// that curve, with references when the options ask for them.
        /// </summary>
        public override GeometryElement get_Geometry(Options options)
        {
            var symbolGeometry = new List<GeometryObject>();
            if (_location is LocationCurve curve)
                symbolGeometry.Add(options != null && options.ComputeReferences ? curve.Curve.WithReferences(Id) : curve.Curve);
            return new GeometryElement(new[] { new GeometryInstance(new GeometryElement(symbolGeometry)) });
        }

        internal override void ChangeType(ElementType type)
        {
            if (type is not FamilySymbol symbol || symbol.Family != Symbol.Family)
                throw new ArgumentException("The type is not a type of the instance's family.");
            var old = Symbol;
            Document.BeginChange(() => Symbol = old);
            Symbol = symbol;
        }
    }
}
