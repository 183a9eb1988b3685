using System.Collections.Generic;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Integration
{
    /// <summary>
    /// Engineering transfer center plug-in interface.
    /// </summary>
    public interface ITransferCenterPluginEngineeringSE : ITransferCenterPlugin, ILifetimeSponsor
    {
        /// <summary>
        /// Creates a submittal package.
        /// </summary>
        /// <param name="scheme">The package scheme.</param>
        /// <param name="jobVersion"></param>
        /// <param name="mmdlFilePath">The path to the mmdl</param>
        /// <param name="trussesToSend">Truss names that should be sent.</param>
        /// <param name="resourceFileNames">The resource file names.</param>
        /// <param name="jobSpecifications">(optional) The job specifications.</param>
        SubmittalPackageResponse CreateSubmittalPackage(Scheme scheme, string jobVersion,
            string mmdlFilePath, List<string> trussesToSend,
            IEnumerable<string> resourceFileNames, JobSpecifications jobSpecifications = null);
    }
}
