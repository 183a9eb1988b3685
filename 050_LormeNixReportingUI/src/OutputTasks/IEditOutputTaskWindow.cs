namespace LormeNix.Reporting.UI.OutputTasks
{
    /// <summary>
    /// This interface should be implemented by windows that need to supply an instance of EditOutputTaskViewModel
    /// for collecting the data about a task.
    /// </summary>
    public interface IEditOutputTaskWindow
    {
        /// <summary>
        /// Represents the model that will be collecting data about a task
        /// </summary>
        EditOutputTaskViewModel ViewModel
        {
            // Both accessors are part of the contract, so implementers must accept a view model
            // assigned from outside.
            get;
            set;
        }
    }
}
