using OrderProcessingCore.Enums;
using System.Collections.Generic;

namespace OrderProcessingCore.Interfaces
{
    /// <summary>
    /// A command with its named parameters; validation enumerates Parameters several times, so it
    /// should give the same items on each pass.
    /// </summary>
    public interface ITask
    {
        /// <summary>
        /// The command to execute
        /// </summary>
        CommandID Command { get; }

        /// <summary>
        /// An enumerable list of task parameters
        /// </summary>
        IEnumerable<ITaskParameter> Parameters { get; }
    }
}
