namespace LormeNix.Projects.UI.Shared
{
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.Utilities.UI;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

    public partial class SiteUC : UserControl
    {

        #region Dependency Properties

        // Using a DependencyProperty as the backing store for SiteDbId.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SiteDbIdProperty =
            DependencyProperty.Register("SiteDbId", typeof(long?), typeof(SiteUC), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion // Dependency Properties

        #region Properties

        /// <summary>
        /// Gets or sets the site database identifier.
        /// </summary>
        /// <value>
        /// The site database identifier.
        /// </value>
        public long? SiteDbId
        {
            get { return (long?)GetValue(SiteDbIdProperty); }
            set { SetValue(SiteDbIdProperty, value);}
        }

        /// <summary>
        /// The Active Sites.
        /// </summary>
        private readonly ObservableCollection<Site> _sites = new ObservableCollection<Site>();

        /// <summary>
        /// Gets the Active Sites for the given context.
        /// </summary>
        /// <value>
        /// The Active Sites
        /// </value>
        public ObservableCollection<Site> Sites
        {
            get { return _sites; }
        }

        #endregion // Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteUC"/> class.
        /// </summary>
        public SiteUC()
        {
            // The sites are filled before InitializeComponent, so the lookup has its items when
            // its binding is first applied.
            RefreshSiteCollection();
            InitializeComponent();
        }

        #endregion // Constructor - SiteUC()

        #region Event Handler

        /// <summary>
        /// Opens the site setup dialog as a modal child of the containing window. The list is
        /// reloaded even when the dialog is cancelled, since sites may have been edited in it.
        /// </summary>
        private void ConfigureSites(object sender, RoutedEventArgs e)
        {
            ConfigureSitesWindow configureSitesWindow = new ConfigureSitesWindow();
            configureSitesWindow.ViewModel = new ConfigureSitesViewModel();
            configureSitesWindow.Owner = UIHelper.FindVisualParent<Window>(this);

            bool? dialogResult = configureSitesWindow.ShowDialog();
            RefreshSiteCollection();

            // A null dialog result counts as cancelled. Only a confirmed dialog with a selected
            // site changes the bound id.
            if (dialogResult.GetValueOrDefault())
            {
                if (configureSitesWindow.ViewModel.SelectedSite != null)
                {
                    SiteDbId = configureSitesWindow.ViewModel.SelectedSite.DatabaseId;
                }
            }
        }

        #endregion // Event Handler - ConfigureSites

        #region Private/Protected Helpers

        private void RefreshSiteCollection()
        {
            // Clear first so each refresh replaces the list instead of adding duplicates.
            _sites.Clear();
            _sites.AddRange(((SiteManagerBC)ManagerBCMapper.Instance.GetManagerBC<SiteManagerBC, Site>()).GetAllItems().OfType<Site>());
            // A new blank Site is always added last, so the lookup has one extra entry after the
            // loaded sites.
            _sites.Add(new Site());
        }

        #endregion // Private/Protected Helpers
    }
}
