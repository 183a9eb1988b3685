namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The kinds of load applied to a member. The office-safe and moving roof loads are the
    /// analysis's own test loads, stepped along the member.
    /// </summary>
    public enum LoadType
    {
        Dead,
        FloorLive,
        FloorLiveReducible,
        LiveLoadOnly,
        LiveLoadOnlyReducible,
        OfficeLive,
        OfficeSafeLiveLoad,
        RoofLive,
        MovingRoofLoad,
        Snow,
        Wind,
    }
}
