/*
 * Hosts the scheduled-events tab. Unity sets the [Dependency] ViewModel property after
 * construction, and that property reads and writes the control's DataContext, so XAML bindings
 * resolve against whichever view model was injected.
 */
using System.Windows.Controls;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig
{
    [FusionInjection("FacilityOverview", 5)]
    public partial class ScheduledEventsView : TabItem
    {
        public ScheduledEventsView()
        {
            InitializeComponent();
        }

        [Dependency]
        public ScheduledEventsViewModel ViewModel
        {
            get { return DataContext as ScheduledEventsViewModel; }
            set
            {
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }
    }
}
