using System.Runtime.CompilerServices;

namespace LormeNix.Configuration
{
    /// <summary>
    /// Paths for LormeNix info
    /// </summary>
	public class LormeNixInfo : ILormeNixInfo
	{
        /// <summary>
        /// Path to the data directory
        /// </summary>
        public virtual string DataPath
        {
			// An empty file part gives just the data directory.
			get { return ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.CONFIGAREA_DATA, ""); }
		}

        /// <summary>
        /// Path to the Engineering executable
        /// </summary>
        public virtual string EngineeringExecutable
        {
			// The executable name is added to the configured program path.
			get { return ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.CONFIGAREA_PROGRAMS, "almedexENG50.exe"); }
		}
	}
}
