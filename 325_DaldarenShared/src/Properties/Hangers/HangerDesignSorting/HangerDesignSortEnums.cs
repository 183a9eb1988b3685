namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{
    /// <summary>
    /// The criteria a hanger design list is sorted by (BlankSorter: none).
    /// </summary>
    public enum HangerDesignListSortCriteria
    {
        BlankSorter,
        WebStiffener,
        Filler,
        BackerBlocks,
        MatchSupportedMemberDepth,
        FlangeType,
        MountType,
        PriceCost
    }

    /// <summary>
    /// The order of a criterion: designs that have it first or last (Yes, No) or not sorted (NA);
    /// standard or inverted flanges first; face or top mounts first; price up or down.
    /// </summary>
    public enum HangerDesignSortOrder
    {
        NA,
        Yes,
        No,
        Standard,
        Inverted,
        Face,
        Top,
        Ascending,
        Descending
    }
}
