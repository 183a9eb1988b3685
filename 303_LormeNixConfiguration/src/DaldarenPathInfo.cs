using LormeNix.Configuration;
using System.Runtime.CompilerServices;

namespace LormeNix.Configuration
{
    /// <summary>
    /// Paths for Daldaren/Opticalc
    /// </summary>
	public class DaldarenPathInfo : IDaldarenPathInfo
	{
        /// <summary>
        /// Path to the data for Daldaren/Opticalc
        /// </summary>
	    public virtual string DataPath
	    {
			// Daldaren data sits in the OFSData folder under the configured data path.
			get { return ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.CONFIGAREA_DATA, "OFSData"); }
		}

        /// <summary>
        /// Default path for Daldaren/Opt/Opticalc when opening jobs
        /// </summary>
        public virtual string DefaultOpenJobLocation
        {
			// An empty file part gives just the configured jobs directory.
			get { return ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.CONFIGAREA_JOBS, ""); }
		}
	}
}
