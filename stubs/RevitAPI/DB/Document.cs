// Stand-in for Autodesk Revit's API: a model document that keeps its elements' books.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A Revit model: the elements by id, the open transaction, and the creation services.
    /// The stand-in's public constructors of elements add to it directly, as the model's author.
    /// </summary>
    public class Document
    {
        private readonly SortedDictionary<int, Element> _elements = new SortedDictionary<int, Element>();
        private readonly Dictionary<BuiltInCategory, Category> _categories = new Dictionary<BuiltInCategory, Category>();
        private int _nextId = 1000;
        private View _activeView;

        public Document()
        {
            Create = new Autodesk.Revit.Creation.Document(this);
            Application = new Autodesk.Revit.ApplicationServices.Application();
        }

        public Autodesk.Revit.Creation.Document Create { get; }

        public Autodesk.Revit.ApplicationServices.Application Application { get; }

        /// <summary>
        /// The view shown; the first view made in the document becomes active by itself.
        /// </summary>
        public View ActiveView
        {
            get => _activeView;
            set
            {
                if (value != null && value.Document != this)
                    throw new ArgumentException("The view belongs to another document.");
                _activeView = value;
            }
        }

        internal Transaction OpenTransaction { get; set; }

        /// <summary>
        /// A snapshot of the elements in id order.
        /// </summary>
        internal IList<Element> Elements => _elements.Values.ToList();

        /// <summary>
        /// The element with that id, or null when there is none (or it was deleted).
        /// </summary>
        public Element GetElement(ElementId id)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            return _elements.TryGetValue(id.IntegerValue, out var element) ? element : null;
        }

        /// <summary>
        /// Deletes the element and what depends on it; returns the ids deleted.
        /// </summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            if (elementId == null)
                throw new ArgumentNullException(nameof(elementId));
            EnsureModifiable();
            var element = GetElement(elementId) ?? throw new ArgumentException($"There is no element {elementId} to delete.", nameof(elementId));
            var deleted = new List<ElementId>();
            Remove(element, deleted);
            return deleted;
        }

        public bool LoadFamily(string filename, out Family family)
        {
            return LoadFamily(filename, null, out family);
        }

        /// <summary>
        /// Loads the family named after the file: a Generic Models, one-level-based family with one
        /// type of the same name. Nothing is read from the file, which must exist. A family loaded
        /// already is loaded again only when the options say so.
        /// </summary>
        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            family = null;
            if (string.IsNullOrEmpty(filename))
                throw new ArgumentNullException(nameof(filename));
            EnsureModifiable();
            if (!File.Exists(filename))
                throw new ArgumentException($"The family file {filename} does not exist.", nameof(filename));

            var name = Path.GetFileNameWithoutExtension(filename);
            var loaded = Elements.OfType<Family>().FirstOrDefault(x => x.Name == name);
            if (loaded != null)
            {
                var inUse = Elements.OfType<FamilyInstance>().Any(x => x.Symbol.Family == loaded);
                if (familyLoadOptions == null || !familyLoadOptions.OnFamilyFound(inUse, out _))
                    return false;
                // The placeholder files carry nothing, so loading again leaves the family as it is.
                family = loaded;
                return true;
            }

            family = new Family(this, name, FamilyPlacementType.OneLevelBased, BuiltInCategory.OST_GenericModel, true);
            AddCreated(family);
            AddCreated(new FamilySymbol(family, name, true));
            return true;
        }

        internal Category GetCategory(BuiltInCategory category)
        {
            if (!_categories.TryGetValue(category, out var result))
            {
                result = new Category(category);
                _categories[category] = result;
            }
            return result;
        }

        /// <summary>
        /// Throws unless a transaction is open: every model change needs one.
        /// </summary>
        internal void EnsureModifiable()
        {
            if (OpenTransaction == null)
                throw new InvalidOperationException("Modification of the document is forbidden: no transaction is open.");
        }

        /// <summary>
        /// Records how to undo the change about to be made.
        /// </summary>
        internal void BeginChange(Action undo)
        {
            EnsureModifiable();
            OpenTransaction.Record(undo);
        }

        /// <summary>
        /// Adds an element of the model's author, without a transaction.
        /// </summary>
        internal void AddAuthored(Element element)
        {
            element.Id = new ElementId(_nextId++);
            Put(element);
            if (element is View view && _activeView == null)
                _activeView = view;
        }

        /// <summary>
        /// Adds an element created through the API: a model change.
        /// </summary>
        internal void AddCreated(Element element)
        {
            EnsureModifiable();
            element.Id = new ElementId(_nextId++);
            Put(element);
            BeginChange(() => Take(element));
        }

        /// <summary>
        /// Deletes an element, then what depends on it, noting the ids.
        /// </summary>
        internal void Remove(Element element, List<ElementId> deleted)
        {
            if (!element.IsValidObject)
                return;
            Take(element);
            BeginChange(() => Put(element));
            deleted.Add(element.Id);
            foreach (var assembly in Elements.OfType<AssemblyInstance>())
                assembly.RemoveMember(element.Id);
            element.OnDeleted();
            foreach (var dependent in element.Dependents.ToList())
                Remove(dependent, deleted);
        }

        private void Put(Element element)
        {
            _elements[element.Id.IntegerValue] = element;
            element.IsValidObject = true;
        }

        private void Take(Element element)
        {
            _elements.Remove(element.Id.IntegerValue);
            element.IsValidObject = false;
        }
    }
}
