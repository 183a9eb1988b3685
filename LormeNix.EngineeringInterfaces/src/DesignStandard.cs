namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The design standard (design code) that engineering properties are stored and read for; its
    /// number is the design code column of the database. Regions come first (United States 0,
    /// Canada 1, Australia 100, New Zealand 101).
    /// </summary>
    public enum DesignStandard
    {
        UnitedStates = 0,

        Canada = 1,

        Australia = 100,

        NewZealand = 101,

        /// <summary>
        /// No standard: a record read for none.
        /// </summary>
        Undefined = 255,
        MexicanStandard = 2,
        BrazilianStandard = 3,
        // Read by the truss defaults (part 276) under these names.
        ViewFromNodes,
        // Read by the engineering defaults (part 086) under these names.
        NorthAmerica,
        Ontario,
    }
}
