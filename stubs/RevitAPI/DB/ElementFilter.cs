// Stand-in for Autodesk Revit's API: filters a collector can apply.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A test an element passes or not.
    /// </summary>
    public abstract class ElementFilter
    {
        internal ElementFilter()
        {
        }

        internal abstract bool Passes(Element element);
    }

    /// <summary>
    /// Passes the elements whose level is the given one.
    /// </summary>
    public class ElementLevelFilter : ElementFilter
    {
        private readonly ElementId _levelId;

        public ElementLevelFilter(ElementId levelId)
        {
            _levelId = levelId ?? throw new ArgumentNullException(nameof(levelId));
        }

        internal override bool Passes(Element element)
        {
            return element.LevelId == _levelId;
        }
    }
}
