namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Exposes the owning LormeNixDevExRepositoryItem to internal code.
    /// </summary>
    internal interface IInternalRepositoryItem
    {
        LormeNixDevExRepositoryItem LormeNixParent { get; }
    }
}
