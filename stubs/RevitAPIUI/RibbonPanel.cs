// Stand-in for Autodesk Revit's API: a panel of a ribbon tab.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Adds a push button; names are unique within the panel.
        /// </summary>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (itemData == null)
                throw new ArgumentNullException(nameof(itemData));
            if (_items.Any(x => x.Name == itemData.Name))
                throw new ArgumentException($"The panel has an item named {itemData.Name} already.", nameof(itemData));
            if (itemData is not PushButtonData pushButtonData)
                throw new ArgumentException("Only push buttons can be added.", nameof(itemData));
            var item = new PushButton(pushButtonData);
            _items.Add(item);
            return item;
        }

        public IList<RibbonItem> GetItems()
        {
            return _items.ToList();
        }
    }
}
