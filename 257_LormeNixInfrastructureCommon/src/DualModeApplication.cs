namespace LormeNix.Infrastructure.Common
{
    /// <summary>
    /// Dual-mode application values. None is zero, so it is the default for an unset field.
    /// </summary>
    public enum DualModeApplication
    {

        /// <summary>
        ///  None of the three manager are in dual mode. This can be used to restore dual mode system to non-dualmode 
		///  by calling LimitedFunctionalityMode(DualModeApplication.None) 
        ///</summary>
        ///<remarks>This an invalid argument for SetConnectionState(ConnectionState cState)</remarks>
        None = 0,

        /// <summary>
        /// Management in dual mode
        ///</summary>
        Management,

        /// <summary>
        /// Structure in dual mode
        /// </summary>
        Structure,

        /// <summary>
        /// Materials in dual mode
        /// </summary>
        Materials,

        /// <summary>
        /// Reporting in dual mode
        /// </summary>
        Reporting,
        Projects
    }

}
