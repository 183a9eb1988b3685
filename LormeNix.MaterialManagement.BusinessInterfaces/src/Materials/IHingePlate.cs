namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A hinge plate joining two members.
    /// </summary>
    public interface IHingePlate : IMaterial
    {
    }
}
