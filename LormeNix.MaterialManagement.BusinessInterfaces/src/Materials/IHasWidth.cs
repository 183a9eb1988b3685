namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a width.
    /// </summary>
    public interface IHasWidth
    {
        float Width { get; }
    }
}
