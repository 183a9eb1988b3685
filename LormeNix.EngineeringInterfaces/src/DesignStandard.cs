namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The design standard (design code) that engineering properties are stored and read for; its
    /// number is the design code column of the database. Regions come first (United States 0,
    /// Canada 1, Australia 100, New Zealand 101); the names of the editions, methods and material
    /// standards a provider declares stand for the region they are used in.
    /// </summary>
    public enum DesignStandard
    {
        UnitedStates = 0,
        ANSI_AWC_NDS_2018 = UnitedStates,
        NDS2018 = UnitedStates,
        NDS2015 = UnitedStates,
        ASD = UnitedStates,
        IBC_UBC_2012_US = UnitedStates,
        NAWoodStandard = UnitedStates,
        Standard_3rdEdition2005 = UnitedStates,
        Standard_3rdEdition2012 = UnitedStates,
        UFC = UnitedStates,
        // The names of the single member design engine (part 184).
        NDS = UnitedStates,
        IBC_2000 = UnitedStates,
        ASD2012 = UnitedStates,
        SmDesignEngineUsa = UnitedStates,

        Canada = 1,
        CAN_CSA_O86_14 = Canada,
        CSA086 = Canada,
        LSD = Canada,
        LRFD = Canada,
        NASteelStandard = Canada,
        NBCC = Canada,
        Csa = Canada,
        CSA086_10 = Canada,
        SmDesignEngineCsa = Canada,

        Australia = 100,
        AS_AUF_HB_7_CA_2016 = Australia,

        NewZealand = 101,
        NZS_3603_1993 = NewZealand,

        /// <summary>
        /// No standard: a record read for none.
        /// </summary>
        Undefined = 255,
        AMERICANSTANDARD = UnitedStates,
        CANADIANSTANDARD = Canada,
        MexicanStandard = 2,
        BrazilianStandard = 3,
        // Read by the truss defaults (part 276) under these names.
        ViewFromNodes,
        // Read by the engineering defaults (part 086) under these names.
        TPI = UnitedStates,
        CSA = Canada,
        NorthAmerica,
        Ontario,
    }
}
