// Stand-in for Autodesk Revit's API: an item on a ribbon panel.
namespace Autodesk.Revit.UI
{
    public abstract class RibbonItem
    {
        internal RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            LongDescription = data.LongDescription;
        }

        public string Name { get; }

        public string ItemText { get; set; }

        public string LongDescription { get; set; }
    }

    /// <summary>
    /// A button that runs its command class from its assembly file.
    /// </summary>
    public class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data) : base(data)
        {
            ItemText = data.Text;
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string AssemblyName { get; }

        public string ClassName { get; }
    }
}
