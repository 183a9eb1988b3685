namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Kind of entry occupying a slot in a bundle row.
    /// </summary>
    public enum BundleRowMemberType
    {
        ForkGap,
        StackedPanel,
        DummyWall,
        // Read by the job conversion (part 287).
        Regular,
        Clj,
        Plj,
    }
}
