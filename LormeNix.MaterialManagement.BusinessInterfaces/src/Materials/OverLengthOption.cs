namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// Whether a member longer than a stock length may be made of it: not at all, or of several
    /// pieces (the older materials API, part 079, reads the MultiplePieces bit of a stock length's cost).
    /// </summary>
    [System.Flags]
    public enum OverLengthOption
    {
        None = 0x0,
        Prohibit = 0x1,
        MultiplePieces = 0x2,
    }
}
