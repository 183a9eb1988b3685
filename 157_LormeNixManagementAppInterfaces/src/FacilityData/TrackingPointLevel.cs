namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    /// <summary>
    /// Unknown = 0 is the default value. The numbers match NoteOwnerType.
    /// </summary>
    public enum TrackingPointLevel
    {
        Unknown = 0,
        OrderTransaction = 1,
        Structure = 2,
        // The names the management integration (part 153) gives the two levels.
        OrderLevel = OrderTransaction,
        ProductLevel = Structure
    }
}
