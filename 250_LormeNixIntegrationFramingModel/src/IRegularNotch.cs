/*
 * Describes a notch by its start location, width, depth, face, angle and int id, and lets it be
 * cloned.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Geometry.Utilities;

namespace LormeNix.Integration.FramingModel
{
    public interface IRegularNotch : INotch, ICloneable
    {
        float StartLocation { get; }
        float Width { get; }
        float Depth { get; }
        Location NotchFace { get; }
        float Angle { get; }
        int ID { get; }
    }
}
