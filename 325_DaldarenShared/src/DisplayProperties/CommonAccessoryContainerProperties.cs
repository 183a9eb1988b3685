// The settings of a floor's accessory container, which no part declares: written from its caller
// (part 333's floor utilities), with only the members it calls.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a container of accessories (blocking, bridging, …) between a floor's members.
    /// </summary>
    public class CommonAccessoryContainerProperties
    {
        /// <summary>
        /// Whether the container holds blocking or intermediate members.
        /// </summary>
        public bool IsBlockingOrIntermediate { get; set; }
    }
}
