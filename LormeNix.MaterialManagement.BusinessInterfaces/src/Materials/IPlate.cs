namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A connector plate, of a plate series (its plate type).
    /// </summary>
    public interface IPlate : IMaterial
    {
        string PlateType { get; }
    }
}
