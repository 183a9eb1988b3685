namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A cap or post connector.
    /// </summary>
    public interface ICapAndPost : IProprietaryMaterial
    {
    }
}
