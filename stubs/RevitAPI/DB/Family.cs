// Stand-in for Autodesk Revit's API: a loadable family.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A family: its category, its placement and the instance parameters its instances get.
    /// </summary>
    public class Family : Element
    {
        private readonly List<(string Name, StorageType Type, Guid? Guid, object Value)> _instanceParameters =
            new List<(string Name, StorageType Type, Guid? Guid, object Value)>();

        /// <summary>
        /// Stand-in only, for building a model: a family in the document, without types yet.
        /// </summary>
        public Family(Document document, string name, FamilyPlacementType placementType, BuiltInCategory category)
            : this(document, name, placementType, category, false)
        {
            document.AddAuthored(this);
        }

        internal Family(Document document, string name, FamilyPlacementType placementType, BuiltInCategory category, bool byApi)
            : base(document, category, name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A family needs a name.", nameof(name));
            if (document.Elements.OfType<Family>().Any(x => x.Name == name))
                throw new ArgumentException($"The document has a family named {name} already.", nameof(name));
            FamilyPlacementType = placementType;
        }

        public FamilyPlacementType FamilyPlacementType { get; }

        internal IEnumerable<(string Name, StorageType Type, Guid? Guid, object Value)> InstanceParameters => _instanceParameters;

        internal override IEnumerable<Element> Dependents => Document.Elements.OfType<FamilySymbol>().Where(x => x.Family == this);

        /// <summary>
        /// Stand-in only, for building a model: an instance parameter that each instance placed
        /// from now on gets, unset or with the given value.
        /// </summary>
        public void AddInstanceParameter(string name, StorageType type, Guid? guid = null, object defaultValue = null)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A parameter needs a name.", nameof(name));
            if (_instanceParameters.Any(x => x.Name == name))
                throw new ArgumentException($"The family has an instance parameter named {name} already.", nameof(name));
            _instanceParameters.Add((name, type, guid, defaultValue));
        }
    }
}
