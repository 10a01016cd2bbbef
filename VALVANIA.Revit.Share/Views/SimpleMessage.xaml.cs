/*
 * Page showing one message, with a button that closes whatever window hosts it; outside a window
 * the click does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALVANIA.Revit.Share.Views
{
    /// <summary>
    /// Взаимодействия между элементами Page
    /// </summary>
    public partial class SimpleMessage : Page
    {
        public SimpleMessage(string text)
        {
            this.InitializeComponent();

            this.mainText.Text = text;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }
    }
}
