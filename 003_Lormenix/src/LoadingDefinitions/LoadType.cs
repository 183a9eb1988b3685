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
        // Further types that the member design engine (part 071) checks or maps to the
        // calculation's load components.
        SelfWeight,
        RoofSpaceLive,
        DecktopInfillWall,
        SnowMaterial,
        SnowSlide,
        SnowDrift,
        BleedingLevel,
        BouncingLevel,
        NotApplicable,
        Uniformly_Distributed,
        Base,
        Point,
        ForceEstimated,
        ForceAdjusted,
        Reaction,
        PM_Dead,
        PM_Live,
        PM_RoofLive,
        PM_Snow,
        PM_Wind,
    }
}
