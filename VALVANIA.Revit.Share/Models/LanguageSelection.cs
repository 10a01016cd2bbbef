/*
 * Pairs a LanguageType with its display name; ToString returns the name, so a list control showing
 * the object without a template displays that name.
 */
namespace VALVANIA.Revit.Share.Models
{
    internal class LanguageSelection
    {
        public LanguageType Language { get; private set; }

        public string Name { get; private set; }

        public LanguageSelection(LanguageType language, string name)
        {
            Language = language;
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
