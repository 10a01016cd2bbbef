/*
 * Page for a yes/no question: the constructor fills the text and both button captions and starts
 * UserAnswer at false. Each button then records its answer and closes the hosting window.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALVANIA.Revit.Share.Views
{
    /// <summary>
    /// Взаимодействия между элементами Page
    /// </summary>
    public partial class AskMessage : Page
    {
        public bool UserAnswer { get; private set; }

        public AskMessage(string text, string ok_BtnTxt, string no_BtnTxt)
        {
            this.InitializeComponent();

            this.mainText.Text = text;
            this.OK_btnTxt.Text = ok_BtnTxt;
            this.NO_btnTxt.Text= no_BtnTxt;

            UserAnswer = false;
        }

        private void OK_btn_Click(object sender, RoutedEventArgs e)
        {
            UserAnswer = true;
            // GetWindow returns null when the page has no host window, and then only the answer is
            // set.
            Window.GetWindow(this)?.Close();
        }

        private void NO_btn_Click(object sender, RoutedEventArgs e)
        {
            UserAnswer = false;
            Window.GetWindow(this)?.Close();
        }
    }
}
