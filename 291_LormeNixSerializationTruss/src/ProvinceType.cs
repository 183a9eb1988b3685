namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Defines the enumeration for the ProvinceType used on for materials
    /// </summary>
    public enum ProvinceType
    {
        /// <summary>
        /// Stored by number from zero; None is last so adding a province shifts its value.
        /// </summary>
        Yukon = 0,
        NorthwestTerritories,
        BritishColumbia,
        Nunavut,
        Alberta,
        Saskatchewan,
        Manitoba,
        Ontario,
        Quebec,
        Newfoundland,
        NewBrunswick,
        NovaScotia,
        PEI,
        None
    }
}
