using System.Runtime.CompilerServices;

namespace LormeNix.Configuration
{
    /// <summary>
    /// Reserved sections in the lormenix.ini
    /// </summary>
    public static class Sections
    {
        /// <summary>
        /// "Configurations"
        /// </summary>
        public static readonly string Configurations = "Configurations";

        /// <summary>
        /// "Configuration"
        /// </summary>
        public static readonly string Configuration = "Configuration";

        /// <summary>
        /// "DataSourceProfiles"
        /// </summary>
        public static readonly string DataSourceProfiles = "DataSourceProfiles";
    }
}
