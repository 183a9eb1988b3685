namespace LormeNix.Configuration
{
    /// <summary>
    /// Areas of the lormenix.ini whose folder ConfigLibrary.BuildConfigurationPath resolves.
    /// </summary>
    public enum ConfigAreaEnum
    {
        CONFIGAREA_DATA,
        CONFIGAREA_JOBS,
        CONFIGAREA_PROGRAMS,
        CONFIGAREA_DBACT,
        CONFIGAREA_DBARCH,
        CONFIGAREA_DBTEMP,
        CONFIGAREA_DBTRAN,
        CONFIGAREA_DBREP,


        /// <summary>
        /// Areas the configuration API has no key for: their path comes back empty.
        /// </summary>
        ApplicationData = 100,
        Bridge,
        BuildingComponents,
        Fabricated,
        Machine,
        PRIVATECONFIG,
        Settings,
        TrussConfigFile,
        TrussConfiguration,
    }
}
