using System.Runtime.CompilerServices;

namespace LormeNix.Configuration
{
    /// <summary>
    /// Names of locations in the section "DataDef"
    /// </summary>
    public static class Locations
    {
        /// <summary>
        /// "Loc"
        /// </summary>
        public static readonly string Local = "Loc";

        /// <summary>
        /// "Net"
        /// </summary>
        public static readonly string Network = "Net";
    }
}
