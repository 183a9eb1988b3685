namespace OrderProcessingCore.Interfaces
{
    /// <summary>
    /// Name and Value of a parameter that changes the execution of a task's command
    /// </summary>
    public interface ITaskParameter
    {
        /// <summary>
        /// Name of the parameter
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Value of the parameter
        /// </summary>
        string Value { get; }
    }
}
