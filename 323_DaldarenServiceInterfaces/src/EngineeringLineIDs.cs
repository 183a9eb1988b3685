using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The dynamic primitives drawn over a profile (a wall's elevation) while it is designed: the
    /// load cells of the roof design loads and of the decking loads, each with its area, the
    /// direction of its strong axis and its unsupported edge. Each its own bit, the same bits as
    /// <see cref="EngineeringLineID"/>'s, whose masks they are drawn with (part 204's wall load
    /// applicator).
    /// </summary>
    [Flags]
    public enum ProfileDynamicPrimitiveType
    {
        RoofDesignLoadCellsArea = 1 << 1,
        RoofDesignLoadCellsStrongAxisDirection = 1 << 2,
        RoofDesignLoadCellsUnsupportedEdge = 1 << 3,
        DeckingLoadsCellsArea = 1 << 4,
        DeckingLoadsCellsStrongAxisDirection = 1 << 5,
        DeckingLoadsCellsUnsuportedEdge = 1 << 6
    }

    /// <summary>
    /// The engineering (structural) lines: a disabled (inactive) member's colour, and the load
    /// cells' primitives under <see cref="ProfileDynamicPrimitiveType"/>'s bits.
    /// </summary>
    [Flags]
    public enum EngineeringLineID
    {
        Disabled = 1 << 0,
        RoofDesignLoadCellsArea = ProfileDynamicPrimitiveType.RoofDesignLoadCellsArea,
        RoofDesignLoadCellsStrongAxisDirection = ProfileDynamicPrimitiveType.RoofDesignLoadCellsStrongAxisDirection,
        RoofDesignLoadCellsUnsupportedEdge = ProfileDynamicPrimitiveType.RoofDesignLoadCellsUnsupportedEdge,
        DeckingLoadsCellsArea = ProfileDynamicPrimitiveType.DeckingLoadsCellsArea,
        DeckingLoadsCellsStrongAxisDirection = ProfileDynamicPrimitiveType.DeckingLoadsCellsStrongAxisDirection,
        DeckingLoadsCellsUnsuportedEdge = ProfileDynamicPrimitiveType.DeckingLoadsCellsUnsuportedEdge
    }
}
