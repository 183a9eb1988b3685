using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.DataManager.Scheduling;
using LormeNix.DataManager.SharedTypes;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.DataManager
{
    /// <summary>
    /// The tab of the scheduled tasks (backups and defrags) that the Data Manager keeps in Windows
    /// Task Scheduler; loading them opens the Task Scheduler.
    /// </summary>
    public partial class TaskSchedulingView
    {
        private readonly IReadOnlyList<IDataManagerCustomTask> _customTasks;

        public TaskSchedulingView(IReadOnlyList<IDataManagerCustomTask> customTasks)
        {
            _customTasks = customTasks;
            InitializeComponent();
            DataContext = new TaskSchedulingViewModel();
        }
    }

    /// <summary>
    /// The saved scheduled tasks and the one selected.
    /// </summary>
    public class TaskSchedulingViewModel : ValidatableViewModel
    {
        private ScheduledTask _selectedScheduledTask;

        public ObservableCollection<ScheduledTask> ScheduledTasks { get; } = new ObservableCollection<ScheduledTask>(ScheduledTasksManager.Instance.Get());

        public ScheduledTask SelectedScheduledTask
        {
            get => _selectedScheduledTask;
            set => Set(ref _selectedScheduledTask, value);
        }
    }
}
