namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// Unknown is zero, the default for an unset level.
    /// </summary>
    public enum UserLevel
    {
        Unknown     = 0x0000,
        Standard    = 0x0001,
        Professional= 0x0002,
        Advanced = Professional,
        // Read by part 108: the truss defaults' user level 0.
        System = 0x0004,
    }
}
