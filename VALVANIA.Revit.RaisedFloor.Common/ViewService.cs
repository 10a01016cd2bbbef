/*
 * Holds the main window's default width and height as changeable static fields.
 */
namespace VALVANIA.Revit.RaisedFloor.Common
{
    internal class ViewService
    {
        public ViewService() { }
        public static int MainWindowWidth = 600;
        public static int MainWindowHeight = 450;
    }
}
