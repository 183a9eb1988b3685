using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// An interface that allows components to report whether or not they are start or end components,
    /// which is valuable for components on multiple walls.
    /// </summary>
    public interface IStartEndComponent : IWoodWallComponent
    {
        /// <summary>
        /// The two flags are separate, so a component may report being both a start and an end
        /// component.
        /// </summary>
        bool StartComponent { get; }
        bool EndComponent { get; }

    }
}
