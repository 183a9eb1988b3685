using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Services;
using Shared.UI.PropertyGrid.OptionManager;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// The modeless option manager of a tract structure's model, written from
    /// ProjectsDialogService.ShowOptionManagerDialog and the option manager's calls on
    /// IExternalProgramsService. It shows that the model is being created or loaded until
    /// Initialize gives it the populated option manager; each change of the options job data is
    /// handed to the model application, and on closing after changes the user is asked whether
    /// to save the structure's job.
    /// </summary>
    public class OptionManagerDialog : Window
    {
        private readonly IExternalProgramsService _externalProgramsService;
        private ExternalJobInformation _jobInformation;
        private OptionManagerControl _optionManager;
        private bool _hasChanges;

        public OptionManagerDialog(IExternalProgramsService externalProgramsService, bool createNewModel)
        {
            _externalProgramsService = externalProgramsService ?? throw new ArgumentNullException(nameof(externalProgramsService));
            Width = 900;
            Height = 600;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = new TextBlock
            {
                Text = createNewModel ? Resource.OptionManagerDialog_CreatingNewModel : Resource.OptionManagerDialog_LoadingExistingModel,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
        }

        /// <summary>
        /// Shows the populated option manager of the job.
        /// </summary>
        public void Initialize(ExternalJobInformation jobInformation, OptionManagerControl optionManager)
        {
            _jobInformation = jobInformation;
            _optionManager = optionManager;
            if (_optionManager == null)
            {
                return;
            }

            _optionManager.DataChanged += OnOptionsJobDataChanged;
            Content = new WindowsFormsHost { Child = _optionManager };
        }

        private void OnOptionsJobDataChanged()
        {
            if (_jobInformation == null)
            {
                return;
            }

            _hasChanges = true;
            _externalProgramsService.ProcessChangedOptionsJobData(_optionManager, _jobInformation);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (_hasChanges && _jobInformation != null)
            {
                var answer = MessageBox.Show(this, Resource.OptionManagerDialog_SaveMessage, Resource.OptionManagerDialog_Closing, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (answer == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                if (answer == MessageBoxResult.Yes)
                {
                    _externalProgramsService.SaveStructureJob(_jobInformation);
                }

                _hasChanges = false;
            }

            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            if (_optionManager != null)
            {
                _optionManager.DataChanged -= OnOptionsJobDataChanged;
            }

            base.OnClosed(e);
        }
    }
}
