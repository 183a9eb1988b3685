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
        // Part 185's names: a bundle row's panel is a regular member, a dummy panel a dummy wall
        // and a gap a fork gap.
        Panel = Regular,
        DummyPanel = DummyWall,
        Gap = ForkGap
    }
}
