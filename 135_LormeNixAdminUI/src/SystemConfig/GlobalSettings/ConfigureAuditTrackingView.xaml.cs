using LormeNix.Foundation.UI.Attributes;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    /// <summary>
    /// Interaction logic for ConfigureAuditTrackingView.xaml.
    /// </summary>
    [FusionInjection("OperatingCompanyGlobalSettings", 2)]
    public partial class ConfigureAuditTrackingView : TabItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigureAuditTrackingView"/> class.
        /// </summary>
        public ConfigureAuditTrackingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        [Dependency]
        public ConfigureAuditTrackingViewModel ViewModel
        {
            // Yields null rather than throwing while DataContext is unset or holds another type.
            get { return DataContext as ConfigureAuditTrackingViewModel; }
            // Unity injects this after construction, so the XAML bindings resolve against the
            // injected view model.
            set { DataContext = value; }
        }
    }
}
