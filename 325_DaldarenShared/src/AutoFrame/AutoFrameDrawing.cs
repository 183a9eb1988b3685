using System;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// What the auto-frame and fill-gap entities and their input regions (part 004) draw with and hit-test
// by, which no part declares (written from their callers).
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class GroupPrimitive
    {
        /// <summary>
        /// The icon the group shows for its entity (by its name in the image archive).
        /// </summary>
        public string IconImageName { get; set; }
    }

    public partial class PrimitiveBuffer
    {
        /// <summary>
        /// The drawing's primitives with every group opened into its members (the groups themselves
        /// too when keepGroups).
        /// </summary>
        public static PrimitiveCollection FlattenPrimitives(DrawingBuffer buffer, bool keepGroups)
        {
            return FlattenAllGroups(buffer.Primitives, keepGroups);
        }

        private static PrimitiveCollection FlattenAllGroups(PrimitiveBuffer buffer, bool keepGroups)
        {
            PrimitiveCollection flat = new PrimitiveCollection();
            foreach (Primitive primitive in buffer)
            {
                GroupPrimitive group = primitive as GroupPrimitive;
                if (group == null)
                    flat.Add(primitive);
                else
                {
                    if (keepGroups)
                        flat.Add(group);
                    flat.AddRange(FlattenAllGroups(group.Primitives, keepGroups));
                }
            }
            return flat;
        }
    }
}

namespace Daldaren.Shared
{
    /// <summary>
    /// The lines of the interactive input regions (part 004): a region switched on, and one switched
    /// off (or holding no framing).
    /// </summary>
    [Flags]
    public enum InteractiveLineID
    {
        OFF_ON = 0x01,
        OFF_OFF = 0x02,
        // The lines of part 020's drawing view cursor: its plain strokes, the snap mark, the
        // crossing and inclusive selection boxes, and the lines stretched with the cursor.
        CursorDefault = 0x04,
        CursorSnap = 0x08,
        CursorCrossingBox = 0x10,
        CursorInclusiveBox = 0x20,
        CursorStretchy = 0x40
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial class HitTestDetail
    {
        /// <summary>
        /// A hit test in the given view at the given point, for primitives of the one mask.
        /// </summary>
        public HitTestDetail(ViewType viewType, FPoint requestedSelectionPoint, Mask requestedMask)
            : this(viewType, requestedSelectionPoint, new Mask[] { requestedMask })
        {
        }
    }
}
