namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a depth.
    /// </summary>
    public interface IHasDepth
    {
        float Depth { get; }
    }
}
