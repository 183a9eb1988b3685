/*
 * An entity item that gives a roof plane's pitch and area.
 */
using LormeNix.FabricatedItems;

namespace LormeNix.Integration.FramingModel
{
    public interface IRoofPlane : IEntityItem
    {
        float Pitch { get; }
        float Area { get; }
    }
}
