// The roof accessory container's vertical justification and facing, which part 088's outlooker
// fabricator sets on the blocking it lays between outlookers (the top of the blocks at the roof
// plane, the blocks standing up); no part declares them: written from that caller, with only what it
// sets.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Which face of a roof accessory container's members its top plane gives.
    /// </summary>
    public enum RoofAccessoryPropVJustification
    {
        Top,
    }
}

namespace Daldaren.ServiceInterfaces.Accessory
{
    using Daldaren.Shared.DisplayProperties;

    public partial interface IRoofAccessoryContainerProperties
    {
        /// <summary>
        /// Which face of the members the top plane gives.
        /// </summary>
        RoofAccessoryPropVJustification VerticalJustification { get; set; }

        /// <summary>
        /// The way the members face.
        /// </summary>
        RoofAccessoryPropDirection Orientation { get; set; }
    }
}
