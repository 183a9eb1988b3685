/*
 * Dialog window that edits a MemberSettingViewModel held in its DataContext. OK asks the view
 * model to apply its changes and closes with a true dialog result; Cancel closes with false and
 * applies nothing.
 */
using System.Windows;

namespace LormeNix.Materials.TrussMaterial
{
    /// <summary>
    /// Interaction logic for MemberSettingWindow.xaml
    /// </summary>
    public partial class MemberSettingWindow : Window
    {
        public MemberSettingViewModel ViewModel => this.DataContext as MemberSettingViewModel;

        public MemberSettingWindow()
        {
            this.InitializeComponent();
        }

        public MemberSettingWindow(MemberSettingViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }


        private void OnOK(object sender, RoutedEventArgs e)
        {
            MemberSettingViewModel viewModel = this.DataContext as MemberSettingViewModel;
            // A window made with the parameterless constructor may have no view model, in which
            // case OK still closes with true but applies nothing.
            if (viewModel != null)
            {
                viewModel.ApplyChanges();
            }

            this.DialogResult = true;
            this.Close();
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }


    }
}
