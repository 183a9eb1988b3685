namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// Plain ordinal values 0 to 2; reordering them changes stored or compared values.
    /// </summary>
    public enum FailureType
    {
        Category1,
        Category2,
        Category3,
        PassedEngineeringTest = -1,
        Hook = 3,
        Interaction = 4,
        // Read by part 108 (connection design of a truss's hangers).
        StandardFailure = 5,
        HighPriorityFailure,
        MustPassFailure,
    }
}
