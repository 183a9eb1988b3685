namespace LormeNix.Parts
{
    /// <summary>
    /// The infill area zone a member lies in, stored by a line member as an int; a new member's
    /// zone does not matter.
    /// </summary>
    public enum InfillZone
    {
        DONT_CARE
    }
}
