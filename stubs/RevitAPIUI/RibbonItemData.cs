// Stand-in for Autodesk Revit's API: the description of a ribbon item to add.
using System;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        internal RibbonItemData(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A ribbon item needs a name.", nameof(name));
            Name = name;
        }

        public string Name { get; }

        public string LongDescription { get; set; }
    }

    public abstract class ButtonData : RibbonItemData
    {
        internal ButtonData(string name, string text) : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    /// <summary>
    /// A push button running the command class from the assembly file.
    /// </summary>
    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }
    }
}
