/*
 * Hosts the recosting wizard in a modal window. Start builds three pages that share the injected
 * view model, registers them with that view model's launcher, navigates the frame to the launcher
 * and shows the dialog. When the first page loads, its project tree selects the view model's
 * Model. The explicit IRecostingOverview members pass Owner and DialogResult straight through to
 * the Window.
 */
using System.Windows;
using LormeNix.Foundation.UI.Wizards;
using Prism.Regions.Behaviors;
using Unity;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace LormeNix.Projects.UI.Dialogs.Recosting
{
    /// <summary>
    /// Interaction logic for MainRecostingWindow.xaml
    /// </summary>
    public partial class MainRecostingWindow : Window, IRecostingOverview, IWizardDialog
    {
        /// <summary>
        /// Filled by InitializeWizard; index 0 must be the options page because Start and
        /// RecostingWindow_Loaded cast it to RecostingOptionsPage.
        /// </summary>
        private WizardItem[] _wizardItems;

        public MainRecostingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set through Unity property injection and stored as DataContext, so the window's bindings
        /// use the view model.
        /// </summary>
        [Dependency]
        public RecostingViewModel ViewModel
        {
            get { return DataContext as RecostingViewModel; }
            set { DataContext = value; }
        }

        public NavigationService NavigationService
        {
            get { return _frame.NavigationService; }
        }

        public void InitializeWizard()
        {
            var viewModel = ViewModel;

            _wizardItems = new[]
            {
                new WizardItem(typeof(RecostingOptionsPage), new RecostingOptionsPage(viewModel)),
                new WizardItem(typeof(HandleManualCostChangesPage), new HandleManualCostChangesPage(viewModel)),
                new WizardItem(typeof(RecostingResultsPage), new RecostingResultsPage(viewModel))
            };

            viewModel.Launcher.Register(_wizardItems);

            // With three items this always takes the Next branch; Finish is shown only when the
            // wizard has a single page.
            if (_wizardItems.Length > 1)
            {
                viewModel.NextButtonVisibility = Visibility.Visible;
            }
            else
            {
                viewModel.FinishButtonVisibility = Visibility.Visible;
            }

            _frame.Navigate(viewModel.Launcher);
        }

        public void Start()
        {
            InitializeWizard();
            (_wizardItems[0].Instance as RecostingOptionsPage).Loaded += new RoutedEventHandler(RecostingWindow_Loaded);
            ShowDialog();
        }

        private void RecostingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            (_wizardItems[0].Instance as RecostingOptionsPage).projectTree.SetSelectedItem(ViewModel.Model);
        }

        #region IRecostingOverview Members

        Window IRecostingOverview.Owner
        {
            get
            {
                return Owner;
            }
            set
            {
                Owner = value;
            }
        }

		System.Nullable<bool> IRecostingOverview.DialogResult
        {
            get
            {
                return DialogResult;
            }
            set
            {
                DialogResult = value;
            }
        }

        #endregion
    }
}
