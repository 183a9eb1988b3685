namespace LormeNix.Integration.Production
{
    /// <summary>
    /// How sets are combined. None is the zero value, so it is what a default field holds.
    /// </summary>
    public enum SetCombinationOption
    {
        None = 0,
        Separate = 1,
        Combined = 2,
        // The set combinations that the production sort adapter (part 154) reads; appended.
        Truss = 3,
        Group = 4
    }
}
