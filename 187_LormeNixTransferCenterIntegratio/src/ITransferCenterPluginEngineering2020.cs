using System.Collections.Generic;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Integration
{
    /// <summary>
    /// Engineering transfer center plug-in interface.
    /// </summary>
    public interface ITransferCenterPluginEngineering2020 : ITransferCenterPlugin, ILifetimeSponsor
    {
        /// <summary>
        /// Creates a submittal package.
        /// </summary>
        /// <param name="scheme">The package scheme.</param>
        /// <param name="jobDirectory">The directory containing the TRE files.</param>
        /// <param name="treFileNames">The TRE file names.</param>
        /// <param name="sendAllTresAsCurrentVersion">for UTO, send all TREs as the current software version</param>
        /// <param name="resourceFileNames">The resource file names.</param>
        /// <param name="lormeNixIniLocations">All lormenix.ini locations that should be consumed or null.</param>
        /// <param name="jobSpecifications">(optional) The job specifications.</param>
        SubmittalPackageResponse CreateSubmittalPackage(Scheme scheme, string jobDirectory,
            IEnumerable<string> treFileNames, bool sendAllTresAsCurrentVersion,
            IEnumerable<string> resourceFileNames, ref IDictionary<System.Version, string> lormeNixIniLocations,
            JobSpecifications jobSpecifications = null);
    }
}
