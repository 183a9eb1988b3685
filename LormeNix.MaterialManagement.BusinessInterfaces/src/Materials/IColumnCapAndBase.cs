namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A column cap or base.
    /// </summary>
    public interface IColumnCapAndBase : IProprietaryMaterial
    {
    }
}
