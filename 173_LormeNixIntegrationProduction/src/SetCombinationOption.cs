namespace LormeNix.Integration.Production
{
    /// <summary>
    /// How sets are combined. None is the zero value, so it is what a default field holds.
    /// </summary>
    public enum SetCombinationOption
    {
        None = 0,
        Separate = 1,
        Combined = 2
    }
}
