using VALVANIA.Revit.Share.Models;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VALVANIA.Revit.RaisedFloor.Views
{
    /// <summary>
    /// Список языков интерфейса с кнопкой подтверждения.
    /// </summary>
    public partial class LanguagePage : Page
    {
        /// <summary>
        /// Null until OK is pressed, so closing the window any other way changes nothing.
        /// </summary>
        internal LanguageSelection SelectedLanguage { get; private set; }

        internal LanguagePage(IEnumerable<LanguageSelection> languages, LanguageSelection current, string ok_BtnTxt)
        {
            this.InitializeComponent();

            this.languagesList.ItemsSource = languages;
            this.languagesList.SelectedItem = current;
            this.OK_btnTxt.Text = ok_BtnTxt;
        }

        private void OK_btn_Click(object sender, RoutedEventArgs e)
        {
            SelectedLanguage = this.languagesList.SelectedItem as LanguageSelection;
            Window.GetWindow(this)?.Close();
        }
    }
}
