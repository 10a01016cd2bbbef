// Stand-in for Autodesk Revit's API: the application as an add-in sees it at startup.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Holds the ribbon: tabs, in the order made, each with its panels.
    /// </summary>
    public class UIControlledApplication
    {
        private readonly List<(string Name, List<RibbonPanel> Panels)> _tabs = new List<(string Name, List<RibbonPanel> Panels)>();

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrEmpty(tabName))
                throw new ArgumentException("A tab needs a name.", nameof(tabName));
            if (_tabs.Any(x => x.Name == tabName))
                throw new ArgumentException($"A tab named {tabName} exists already.", nameof(tabName));
            _tabs.Add((tabName, new List<RibbonPanel>()));
        }

        /// <summary>
        /// A new panel on the tab, which must exist; panel names are unique within a tab.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (string.IsNullOrEmpty(panelName))
                throw new ArgumentException("A panel needs a name.", nameof(panelName));
            var panels = GetTab(tabName);
            if (panels.Any(x => x.Name == panelName))
                throw new ArgumentException($"The tab {tabName} has a panel named {panelName} already.", nameof(panelName));
            var panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            return GetTab(tabName).ToList();
        }

        /// <summary>
        /// Stand-in only: the tabs' names, in the order made.
        /// </summary>
        public IList<string> GetRibbonTabNames()
        {
            return _tabs.Select(x => x.Name).ToList();
        }

        private List<RibbonPanel> GetTab(string tabName)
        {
            var tab = _tabs.FirstOrDefault(x => x.Name == tabName);
            return tab.Panels ?? throw new ArgumentException($"There is no tab named {tabName}.", nameof(tabName));
        }
    }
}
