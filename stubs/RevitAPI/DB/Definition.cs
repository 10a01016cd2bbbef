// Stand-in for Autodesk Revit's API: the definition (name, built-in id) of a parameter.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// What a parameter is called.
    /// </summary>
    public abstract class Definition
    {
        internal Definition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// The definition of a parameter held by an element; tells a built-in parameter apart.
    /// </summary>
    public class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, BuiltInParameter builtInParameter) : base(name)
        {
            BuiltInParameter = builtInParameter;
        }

        /// <summary>
        /// The built-in parameter, or INVALID for a family or shared parameter.
        /// </summary>
        public BuiltInParameter BuiltInParameter { get; }
    }
}
