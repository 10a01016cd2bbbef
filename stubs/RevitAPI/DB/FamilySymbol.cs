// Stand-in for Autodesk Revit's API: a type of a loadable family.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A family type. Instances can be placed only once it is active.
    /// </summary>
    public class FamilySymbol : ElementType
    {
        /// <summary>
        /// Stand-in only, for building a model: a type of the family, inactive, with a Type Image
        /// parameter holding no image; add type parameters with AddParameter.
        /// </summary>
        public FamilySymbol(Family family, string name) : this(family, name, false)
        {
            Document.AddAuthored(this);
        }

        internal FamilySymbol(Family family, string name, bool byApi)
            : base((family ?? throw new ArgumentNullException(nameof(family))).Document, family.Category?.BuiltInCategory, name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A type needs a name.", nameof(name));
            Family = family;
            AddBuiltInParameter(BuiltInParameter.ALL_MODEL_TYPE_IMAGE, "Type Image", StorageType.ElementId, ElementId.InvalidElementId);
        }

        public Family Family { get; }

        public override string FamilyName => Family.Name;

        public bool IsActive { get; private set; }

        internal override IEnumerable<Element> Dependents => Document.Elements.OfType<FamilyInstance>().Where(x => x.Symbol == this);

        /// <summary>
        /// Makes the type ready for placing instances; a model change.
        /// </summary>
        public void Activate()
        {
            Document.EnsureModifiable();
            if (IsActive)
                return;
            Document.BeginChange(() => IsActive = false);
            IsActive = true;
        }
    }
}
