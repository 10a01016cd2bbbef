using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace VALVANIA.Revit.RaisedFloor.Example
{
    /// <summary>
    /// Does Revit's part, and no more, on the stand-in: reads the .addin, loads the application it
    /// names, calls OnStartup and prints the ribbon; given a button's name, builds a small model and
    /// runs that button's command as Revit does.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var folder = AppContext.BaseDirectory;
            var addIn = XDocument.Load(Path.Combine(folder, "VALVANIA.Revit.RaisedFloor.addin")).Root.Element("AddIn");
            var appAssembly = Assembly.LoadFrom(Path.Combine(folder, addIn.Element("Assembly").Value));
            var app = (IExternalApplication)Activator.CreateInstance(appAssembly.GetType(addIn.Element("FullClassName").Value));

            var ribbon = new UIControlledApplication();
            Console.WriteLine($"OnStartup: {app.OnStartup(ribbon)}");
            var buttons = new List<PushButton>();
            foreach (var tab in ribbon.GetRibbonTabNames())
            {
                Console.WriteLine($"Tab: {tab}");
                foreach (var panel in ribbon.GetRibbonPanels(tab))
                {
                    Console.WriteLine($"  Panel: {panel.Name}");
                    foreach (var button in panel.GetItems().OfType<PushButton>())
                    {
                        Console.WriteLine($"    {button.Name} \"{button.ItemText}\": {Path.GetFileName(button.AssemblyName)}, {button.ClassName}");
                        buttons.Add(button);
                    }
                }
            }
            if (args.Length == 0)
                return 0;

            var chosen = buttons.FirstOrDefault(x => x.Name == args[0]);
            if (chosen == null)
            {
                Console.WriteLine($"No button named {args[0]}");
                return 1;
            }

            // A level, its floor plan view and a 20 x 12 ft room, picked by the user.
            var document = new Document();
            var level = new Level(document, "Level 1", 0);
            document.ActiveView = new ViewPlan(level, ViewType.FloorPlan);
            var corners = new[] { new XYZ(0, 0, 0), new XYZ(20, 0, 0), new XYZ(20, 12, 0), new XYZ(0, 12, 0) };
            var outline = corners.Select((x, i) => (Curve)Line.CreateBound(x, corners[(i + 1) % corners.Length])).ToList();
            var room = new Room(level, new List<IList<Curve>> { outline });
            var uiDocument = new UIDocument(document);
            uiDocument.Selection.QueuePick(room.Id);

            var command = (IExternalCommand)Activator.CreateInstance(Assembly.LoadFrom(chosen.AssemblyName).GetType(chosen.ClassName));
            var message = string.Empty;
            try
            {
                var result = command.Execute(new ExternalCommandData(new UIApplication(uiDocument)), ref message, new ElementSet());
                Console.WriteLine($"{chosen.Name}: {result} {message}");
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine($"{chosen.Name} stopped: {e.GetType().Name}: {e.Message}");
                return 1;
            }
        }
    }
}
