namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The design code a material's engineering properties are given for: the suite's own
    /// (United States) code or the regional (Canadian) one; stored as a byte with the properties.
    /// </summary>
    public enum DesignStandard : byte
    {
        LormeNix,
        Regional
    }
}
