using System.Collections.Generic;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Integration
{
    /// <summary>
    /// Truss Library transfer center plugin definition.
    /// </summary>
    public interface ITransferCenterPluginTrussLibrary : ITransferCenterPlugin, ILifetimeSponsor
    {
        /// <summary>
        /// Creates a submittal package.
        /// </summary>
        /// <param name="selectedLibrary">The truss library to create a submittal package for.</param>
        /// <param name="scheme">The package scheme.</param>
        /// <param name="jobVersion">The WedgeInfo job version.</param>
        /// <param name="mmdlFilePath">The path to the mmdl file.</param>
        /// <param name="trussesToSend">The list of truss names that the plugin should send.</param>
        /// <param name="resourceFileNames">The additional resource files to be sent.</param>
        /// <param name="jobSpecifications">(optional) The job specifications.</param>
        SubmittalPackageResponse CreateSubmittalPackage(string selectedLibrary, Scheme scheme, string jobVersion, string mmdlFilePath, List<string> trussesToSend, IEnumerable<string> resourceFileNames, JobSpecifications jobSpecifications = null);
    }
}
