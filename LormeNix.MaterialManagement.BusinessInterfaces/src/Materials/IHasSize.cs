namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a size name.
    /// </summary>
    public interface IHasSize
    {
        string Size { get; }
    }
}
