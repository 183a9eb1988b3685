using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// A provider whose values a user can edit: it makes the starting values of a new record.
    /// </summary>
    public interface IBasicModifiableProvider : IBasicProvider
    {
        IDesignValues CreateDefaultProperties(IMaterial material);
    }
}
