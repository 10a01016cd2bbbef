/*
 * Shared helpers for WPF and dialog work: colour brushes, window creation, modal messages, file
 * pickers and paths derived from the running assembly. Every message follows the same chain: a
 * Page is built, CreateWindow wraps it in a WndTemplate, and ShowWnd shows it modally. ShowWnd
 * blocks until the window closes, so AskMessage can read the page's answer afterwards. The path
 * helpers read the executing assembly's location and embedded resource names, and keep no state
 * between calls.
 */
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VALVANIA.Revit.Share.Services
{
    internal class CommonViewService
    {
        /// <summary>
        /// Static brushes shared by every caller: each is a single instance, not a copy per use.
        /// </summary>
        public static SolidColorBrush CommonRedColor = new SolidColorBrush(Color.FromRgb(227, 6, 19));    // RED
        public static SolidColorBrush DarkRedColor = new SolidColorBrush(Color.FromRgb(193, 28, 28));    // RED
        public static SolidColorBrush CommonOrangeColor = new SolidColorBrush(Color.FromRgb(234, 86, 13));    // ORANGE
        /// <summary>
        /// An alpha of 50 out of 255 makes this the same orange at roughly 20 percent opacity.
        /// </summary>
        public static SolidColorBrush TransOrangeColor = new SolidColorBrush(Color.FromArgb(50, 234, 86, 13));    // ORANGE
        public static SolidColorBrush CommonGrayColor = new SolidColorBrush(Color.FromRgb(52, 51, 51));    // GRAY
        public static SolidColorBrush CoolGrayColor = new SolidColorBrush(Color.FromRgb(227, 227, 227));    // GRAY
        public static SolidColorBrush CommonGreenColor = new SolidColorBrush(Color.FromRgb(0, 170, 50));    // GREEN


        public Window CreateWindow(Page page)
        {
            return new WndTemplate(page);
        }

        public Window CreateWindow(Page page, double width, double height)
        {
            return new WndTemplate(page)
            {
                Width = width,
                Height = height
            };
        }


        public void ShowMessage(string message)
        {
            var page = new SimpleMessage(message);
            ShowWnd(CreateWindow(page, 200, 200));
        }

        /// <summary>
        /// ShowWnd returns only after the dialog closes, so UserAnswer is read after the choice is
        /// made. Closing the window without either button leaves the page's initial false.
        /// </summary>
        public bool AskMessage(string message, string ok_txt, string no_txt)
        {
            var page = new AskMessage(message, ok_txt, no_txt);
            ShowWnd(CreateWindow(page, 200, 200));
            return page.UserAnswer;
        }

        public void ShowWnd(Window wnd)
        {
            wnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            wnd.ShowDialog();
        }


        /// <summary>
        /// Returns the chosen save path, or an empty string when the dialog is cancelled; the
        /// filter limits the choice to .xlsx files.
        /// </summary>
        public string GetFileFromDialog()
        {
            string filePath = string.Empty;

            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "Excel files(*.xlsx)|*.xlsx";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filePath = saveFileDialog.FileName;
            }

            return filePath;
        }

        /// <summary>
        /// Метод позвоояет получить путь к файлу для дальнейшего открытия (например загрузки семейства)
        /// </summary>
        /// <param name="filter"> Сам фильтр должен выглядить так, чтобы пользователь в окне видел понятную информацию,
        /// например для rfa файлов: "Семейства (*.rfa)|*.rfa" "Текст, который пользователь видит|фильтр, который использует программа rfa)"
        /// </param>
        /// <returns></returns>
        public string GetFileFromDialog(string filter)
        {
            // ShowDialog returns a nullable bool, and only an explicit true counts as a selection;
            // false or null leaves the empty string.
            string filePath = string.Empty;

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = filter;

            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // Get the selected file name
            if (result == true)
            {
                filePath = dlg.FileName;
            }

            return filePath;
        }

        public string GetPluginsFolder()
        {
            // CodeBase is a file URI, and UriBuilder.Path keeps escapes such as %20. The path is
            // therefore unescaped before its directory is taken, and a trailing slash is appended
            // for callers that concatenate file names.
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return System.IO.Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path)) + "/";
        }

        public IEnumerable<string> GetFamiliesNames()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var resources = assembly.GetManifestResourceNames();
            var assemblyName = assembly.GetName().Name;
            // Only the resources under Families are listed: "<assembly>.Families.Rack.rfa" gives
            // "Rack"; the others (the XAML's .g.resources, the Excel template) are no families.
            return resources.Where(x => x.StartsWith(assemblyName + ".Families.")).Select(x =>
                x.Replace(assemblyName + ".Families.", string.Empty)
                .Replace(".rfa", string.Empty));
        }

        public string GetManualDocumentPath()
        {
            // Path.Combine sees the folder's trailing slash and adds no second separator before
            // the file name.
            return System.IO.Path.Combine(GetPluginsFolder(), "VALVANIA_RaisedFloor_Manual.pdf");
        }
    }
}
