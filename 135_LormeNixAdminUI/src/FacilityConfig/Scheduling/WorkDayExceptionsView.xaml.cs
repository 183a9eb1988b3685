/*
 * Code-behind for a tab page that an attribute registers under a facility resource tab index.
 * Unity injects its view model as a property, which is stored as the DataContext so the markup's
 * bindings resolve against it.
 */
using LormeNix.Foundation.UI.Attributes;
using System.Windows.Controls;
using Unity;


namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// Interaction logic for WorkDayExceptionsView.xaml
    /// </summary>
    [FusionInjection(nameof(FacilityResourceManagement), (int)FacilityResourceManagementTabs.WorkDayExceptions)]
    public partial class WorkDayExceptionsView : TabItem
    {
        public WorkDayExceptionsView()
        {
            InitializeComponent();
        }
        
        [Dependency]
        public WorkDayExceptionsViewModel ViewModel
        {
            get
            {
                return (WorkDayExceptionsViewModel)DataContext;
            }
            set
            {
                // The check stops a second injection of the same instance from resetting
                // DataContext and rebinding.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
