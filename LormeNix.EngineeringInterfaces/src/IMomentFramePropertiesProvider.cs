using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the design values of moment frames.
    /// </summary>
    public interface IMomentFramePropertiesProvider : IEngineeringPropertiesProvider<IMomentFrameProperties, IMomentFrame>
    {
    }
}
