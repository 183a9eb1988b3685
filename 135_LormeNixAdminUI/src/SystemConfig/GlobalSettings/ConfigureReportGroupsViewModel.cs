using LormeNix.Common.UI.ViewModel;
using Prism.Events;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    /// <summary>
    /// The report groups' configuration: the details pane of a report group, and the guard on
    /// switching tabs while changes are pending.
    /// </summary>
    public class ConfigureReportGroupsViewModel : SavableBaseViewModel
    {
        private readonly ReportGroupConfigurationUCViewModel _reportGroupConfigurationUCViewModel;

        public ConfigureReportGroupsViewModel(IAdminController controller, IEventAggregator eventAggregator, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _reportGroupConfigurationUCViewModel = new ReportGroupConfigurationUCViewModel(new ReportGroupConfigurationUC(), eventAggregator, controller.ShellId);
        }

        public ReportGroupConfigurationUCViewModel ReportGroupConfigurationUCViewModel
        {
            get { return _reportGroupConfigurationUCViewModel; }
        }

        /// <summary>
        /// True where nothing changed, or the user saved (successfully) or discarded the changes;
        /// false keeps the current tab.
        /// </summary>
        public bool OnSwitchTabItem(int position)
        {
            return !CancelChanges();
        }
    }
}
