namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A joist box.
    /// </summary>
    public interface IJoistBox : IProprietaryMaterial
    {
    }
}
