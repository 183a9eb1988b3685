/*
 * Hosts the project overview grid. It registers its own type with the view model when it becomes
 * visible and unregisters when hidden. Saved grid customizations are loaded at the first
 * ColumnsChanged after Loaded. The view model is injected by Unity through the Dependency
 * attribute.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.UI.Services;
using Unity;

namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    /// <summary>
    /// Represents the project overview control view.
    /// </summary>
    public partial class ProjectOverviewView : UserControl
    {
        private readonly CustomizationControlService _customizationService;

        public ProjectOverviewView()
        {
            InitializeComponent();

            // Created after InitializeComponent, so the service receives the control with its
            // markup already built.
            _customizationService = new CustomizationControlService(this);
        }
        
        [Dependency]
        public ProjectOverviewViewModel ViewModel
        {
            get => DataContext as ProjectOverviewViewModel;
            set
            {
                // The DataContext is assigned only when it differs, which avoids rebinding when
                // the same view model is injected again.
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }

        private void ProjectOverviewView_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool) e.NewValue)
            {
                ViewModel.RegisterViewCommand.Execute(typeof(ProjectOverviewView));
            }
            else
            {
                ViewModel.UnregisterViewCommand.Execute(typeof(ProjectOverviewView));
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A handler is subscribed on each Loaded, and LoadCustomizations removes it after one
            // use.
            ViewModel.ColumnsChanged += LoadCustomizations;
        }

        private void LoadCustomizations(object sender, System.EventArgs e)
        {
            _customizationService.LoadCustomizations();

            // The handler removes itself, so customizations load only once per Loaded, after the
            // columns first exist.
            ViewModel.ColumnsChanged -= LoadCustomizations;
        }
    }
}
