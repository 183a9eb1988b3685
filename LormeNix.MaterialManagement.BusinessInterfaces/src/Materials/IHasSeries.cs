namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material that belongs to a series.
    /// </summary>
    public interface IHasSeries
    {
        string Series { get; }
    }
}
