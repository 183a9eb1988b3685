using NorreDex.Core;
using System.Collections.Generic;
namespace NorreDex.DesktopAPI.Models.Outputs
{
    /// <summary>
    /// Generic Structure for output details from the hanger calculation api.
    /// </summary>
    /// <typeparam name="T">Data structure from output list</typeparam>
    public interface IHangerOutput<T>
    {
        /// <summary>
        /// Read-only result list produced by the calculation.
        /// </summary>
        List<T> ResultList { get; }
        /// <summary>
        /// Status from the calculation, exposed next to its results.
        /// </summary>
        DALTATOConnectorStatus Error { get; }
    }
}
