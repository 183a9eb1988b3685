namespace LormeNix.Reporting.SystemHelper.TaskMonitor
{
    /// <summary>
    /// The state of a monitored task, as a progress window shows it.
    /// </summary>
    public interface ITaskStatus
    {
        string StatusMessage { get; }

        bool CanCancel { get; }
    }

    /// <summary>
    /// A progress window that the application registers (ProgressHelper.RegisterProgressUi) to show
    /// the monitored UI tasks.
    /// </summary>
    public interface ITaskMonitorUI
    {
        void ShowUi(ITaskStatus status);

        void HideUi();

        void UpdateProgress(ITaskStatus status);
    }
}
