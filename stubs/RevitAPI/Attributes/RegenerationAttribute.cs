// Stand-in for Autodesk Revit's API: how a command wants the model regenerated.
using System;

namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption
    {
        Manual,
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option)
        {
            Option = option;
        }

        public RegenerationOption Option { get; }
    }
}
