namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material that frames a member (lumber, engineered wood, steel).
    /// </summary>
    public interface IMemberMaterial : IMaterial
    {
    }
}
