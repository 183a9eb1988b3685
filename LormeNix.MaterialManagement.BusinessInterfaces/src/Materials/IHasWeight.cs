namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a weight.
    /// </summary>
    public interface IHasWeight
    {
        float Weight { get; }
    }
}
