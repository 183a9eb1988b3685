using System;
using Daldaren.ServiceInterfaces;

// What part 186's floor panel report reads of the floor that holds a panel (IAddinFloorContainer):
// its decking material and its framing spacing. Written from that caller, with only the members
// called.
namespace Daldaren.Entity
{
    public partial interface IAddinFloorContainer
    {
        /// <summary>The material of the floor's decking.</summary>
        Daldaren.Materials.IInventoryMaterial DeckMaterial { get; }

        /// <summary>The on-centre spacing of the floor's joists or trusses.</summary>
        float FramingSpacing { get; }
    }

    /// <summary>What the floor panel report asks of a floor under another name (as FloorContainerSpacing).</summary>
    public static class AddinFloorContainerSpacing
    {
        /// <summary>The on-centre spacing of the floor's joists or trusses (its framing spacing).</summary>
        public static float GetSpacing(this IAddinFloorContainer floor)
        {
            if (floor == null)
            {
                throw new ArgumentNullException(nameof(floor));
            }
            return floor.FramingSpacing;
        }
    }
}
