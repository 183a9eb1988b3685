namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with an area.
    /// </summary>
    public interface IHasArea
    {
        float Area { get; }
    }
}
