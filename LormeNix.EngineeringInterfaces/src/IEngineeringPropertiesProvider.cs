using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// A provider of design values of one kind for materials of one kind.
    /// </summary>
    public interface IEngineeringPropertiesProvider<TDesignValues, TMaterial> : IBasicProvider
        where TDesignValues : IDesignValues
        where TMaterial : IMaterial
    {
        TDesignValues GetProperties(TMaterial mat);
    }
}
