// Stand-in for Autodesk Revit's API: the base of everything kept in a document's books.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An element of a document: id, category, name, parameters, and what subclasses add.
    /// </summary>
    public class Element
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();
        private string _name;

        internal Element(Document document, BuiltInCategory? category, string name)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
            Category = category.HasValue ? document.GetCategory(category.Value) : null;
            _name = name;
            Id = ElementId.InvalidElementId;
        }

        public Document Document { get; }

        public ElementId Id { get; internal set; }

        /// <summary>
        /// False once the element is deleted (or its creation undone).
        /// </summary>
        public bool IsValidObject { get; internal set; }

        public Category Category { get; }

        public string Name
        {
            get => NameCore;
            set
            {
                Document.EnsureModifiable();
                if (IsNameFromType)
                    throw new InvalidOperationException("The element takes its name from its type.");
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentException("A name cannot be empty.", nameof(value));
                ValidateName(value);
                var oldName = _name;
                Document.BeginChange(() => _name = oldName);
                _name = value;
            }
        }

        public virtual Location Location => null;

        public virtual ElementId LevelId => ElementId.InvalidElementId;

        internal virtual string NameCore => _name;

        internal virtual bool IsNameFromType => false;

        /// <summary>
        /// Elements deleted together with this one.
        /// </summary>
        internal virtual IEnumerable<Element> Dependents => Enumerable.Empty<Element>();

        public virtual ElementId GetTypeId()
        {
            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// Gives the element another type; a model change.
        /// </summary>
        public ElementId ChangeTypeId(ElementId typeId)
        {
            if (typeId == null)
                throw new ArgumentNullException(nameof(typeId));
            Document.EnsureModifiable();
            if (Document.GetElement(typeId) is not ElementType type)
                throw new ArgumentException("The id is not the id of an element type.", nameof(typeId));
            ChangeType(type);
            return Id;
        }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            if (parameterId == BuiltInParameter.INVALID)
                return null;
            return _parameters.FirstOrDefault(x => x.BuiltInParameter == parameterId);
        }

        public Parameter get_Parameter(Guid guid)
        {
            return _parameters.FirstOrDefault(x => x.IsShared && x.GUID == guid);
        }

        public Parameter LookupParameter(string name)
        {
            return _parameters.FirstOrDefault(x => x.Definition.Name == name);
        }

        /// <summary>
        /// This base gives null for any view unless a subclass overrides it, whereas Revit returns
        /// the box around an element's geometry and gives null only when there is none.
        /// </summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            return null;
        }

        /// <summary>
        /// This base gives null for any options unless a subclass overrides it, whereas Revit
        /// returns the element's geometry and gives null only for an element that has none.
        /// </summary>
        public virtual GeometryElement get_Geometry(Options options)
        {
            return null;
        }

        /// <summary>
        /// Stand-in only, for building a model: adds a parameter to this element, with a value
        /// or unset (value null), without a transaction.
        /// </summary>
        public Parameter AddParameter(string name, StorageType type, object value = null, Guid? guid = null, bool isReadOnly = false)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A parameter needs a name.", nameof(name));
            if (LookupParameter(name) != null)
                throw new ArgumentException($"The element has a parameter named {name} already.", nameof(name));
            var parameter = new Parameter(this, name, type, guid, BuiltInParameter.INVALID, isReadOnly);
            parameter.Initialize(value);
            _parameters.Add(parameter);
            return parameter;
        }

        internal Parameter AddBuiltInParameter(BuiltInParameter builtIn, string name, StorageType type, object value, bool isReadOnly = false)
        {
            var parameter = new Parameter(this, name, type, null, builtIn, isReadOnly);
            parameter.Initialize(value);
            _parameters.Add(parameter);
            return parameter;
        }

        internal Parameter AddComputedParameter(BuiltInParameter builtIn, string name, StorageType type, Func<object> value)
        {
            var parameter = new Parameter(this, name, type, null, builtIn, true, value);
            _parameters.Add(parameter);
            return parameter;
        }

        internal Parameter AddFamilyParameter(string name, StorageType type, Guid? guid, object value)
        {
            var parameter = new Parameter(this, name, type, guid, BuiltInParameter.INVALID, false);
            parameter.Initialize(value);
            _parameters.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// Changes the type; the transaction is checked already.
        /// </summary>
        internal virtual void ChangeType(ElementType type)
        {
            throw new InvalidOperationException("This element has no type to change.");
        }

        internal virtual void ValidateName(string name)
        {
        }

        /// <summary>
        /// Called after the element left the books by deletion.
        /// </summary>
        internal virtual void OnDeleted()
        {
        }
    }
}
