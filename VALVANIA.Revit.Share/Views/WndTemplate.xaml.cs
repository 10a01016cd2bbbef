/*
 * Window shell that navigates its mainContent control to the given page and supplies its own
 * title-bar behaviour: close, minimize, a maximize toggle and dragging by the border.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VALVANIA.Revit.Share.Views
{
    /// <summary>
    /// Логика взаимодействия для WndTemplate.xaml
    /// </summary>
    public partial class WndTemplate : Window
    {
        public WndTemplate(Page page)
        {
            InitializeComponent();

            mainContent.Navigate(page);
        }

        private void Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // UseShellExecute hands the address to the shell, which opens it in the default
            // browser.
            var psi = new ProcessStartInfo
            {
                FileName = "https://www.manufacturer.example/ru/about/",
                UseShellExecute = true
            };
            Process.Start(psi);
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void collapseBtn_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void maximazeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Any state other than Maximized, including Minimized, switches to Maximized; only
            // Maximized returns to Normal.
            WindowState = WindowState != WindowState.Maximized 
                ? WindowState.Maximized
                : WindowState.Normal;
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window with the mouse until the button is released.
            this.DragMove();
        }
    }
}
