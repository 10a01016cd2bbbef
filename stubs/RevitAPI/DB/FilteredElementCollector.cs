// Stand-in for Autodesk Revit's API: a query over a document's elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Each filter narrows this same collector and returns it. The elements are read from the
    /// document when the collector is enumerated; at least one filter must be applied by then.
    /// </summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _document;
        private readonly List<Func<Element, bool>> _filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document)
        {
            _document = document ?? throw new ArgumentNullException(nameof(document));
        }

        /// <summary>
        /// Keeps elements of the class or of a class derived from it.
        /// </summary>
        public FilteredElementCollector OfClass(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            return Add(type.IsInstanceOfType);
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            return Add(x => x.Category != null && x.Category.BuiltInCategory == category);
        }

        public FilteredElementCollector WhereElementIsElementType()
        {
            return Add(x => x is ElementType);
        }

        public FilteredElementCollector WhereElementIsNotElementType()
        {
            return Add(x => x is not ElementType);
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));
            return Add(filter.Passes);
        }

        public IList<Element> ToElements()
        {
            return this.ToList();
        }

        public IEnumerator<Element> GetEnumerator()
        {
            if (_filters.Count == 0)
                throw new InvalidOperationException("The collector has no filter applied.");
            return _document.Elements.Where(x => _filters.All(f => f(x))).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private FilteredElementCollector Add(Func<Element, bool> filter)
        {
            _filters.Add(filter);
            return this;
        }
    }
}
