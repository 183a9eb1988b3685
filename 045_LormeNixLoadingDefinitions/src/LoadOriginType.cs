namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// Where a load on a member comes from.
    /// </summary>
    public enum LoadOriginType
    {
        Floor,
    }
}
