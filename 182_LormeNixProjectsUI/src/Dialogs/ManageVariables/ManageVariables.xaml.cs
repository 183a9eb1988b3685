using System;
using System.Windows;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
    /// <summary>
    /// The variables dialog of a project's order transaction or structure. Unity builds it with its
    /// view model (the caller's overrides give the view model its project and context entity); the
    /// view model closes it after save-and-close, and the view model is cleaned up when it closes.
    /// </summary>
    public partial class ManageVariables : Window
    {
        public ManageVariables(ManageVariablesViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            ViewModel.RequestClose += ViewModel_RequestClose;
        }

        public ManageVariablesViewModel ViewModel
        {
            get => DataContext as ManageVariablesViewModel;
            private set => DataContext = value;
        }

        private void ViewModel_RequestClose(object sender, RequestCloseEventArgs e)
        {
            // Setting a result closes the modal dialog; with none it is closed as cancelled.
            if (e.DialogResult.HasValue)
            {
                DialogResult = e.DialogResult;
            }
            else
            {
                Close();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            ViewModel.RequestClose -= ViewModel_RequestClose;
            ViewModel.Cleanup();
            base.OnClosed(e);
        }
    }
}
