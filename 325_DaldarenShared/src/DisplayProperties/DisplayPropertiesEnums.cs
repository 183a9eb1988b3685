using LormeNix.DisplayProperties;
using LormeNix.Materials.Common;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Values carry no explicit numbers, so reordering or inserting members changes the integer
    /// stored for existing choices.
    /// </summary>
    public enum AssociatedHoldownConnectorPlate
    {
        [LocDisplayName(Strings.ID.UN_BOTTOM_PLATE)]  //"Bottom Plate"
        BottomPlate,
        [LocDisplayName(Strings.ID.UN_TOP_PLATE)]  //"Top Plate"
        TopPlate,
        [LocDisplayName(Strings.ID.HoldownPlateLocationBoth)] //"Both Top & Bottom Plates" 
        BothTopAndBottom,
    }

    /// <summary>
    /// applies to the holdown ConnectorAssemblies
    /// </summary>
    public enum HoldownConnectorAttachment
    {
        [LocDisplayName(Strings.ID.AttachedHoldown)] //"Attached" 
        Attached,
        [LocDisplayName(Strings.ID.FieldAppliedHoldown)]  //"Field Applied" 
        FieldApplied
    }

    /// <summary>
    /// Behavior to be used when designating which plys a nail is to be applied when a stud has multiple plys.
    /// </summary>
    public enum MultiPlyStudNailingBehavior
    {
        [LocDisplayName(Strings.ID.UN_MULTIPLY_CONNECT_ALL)]  //"All plys"
        All,
        [LocDisplayName(Strings.ID.UN_MULTIPLY_CONNECT_OUTSIDE)]  //"Outside plys"
        Outside,
        /// <summary>
        /// EveryOther and EveryOtherEven differ only in their starting ply, first versus second.
        /// </summary>
        [LocDisplayName(Strings.ID.UN_MULTIPLY_CONNECT_EVERY_OTHER)]  //"Every other ply starting from first"
        EveryOther,
        [LocDisplayName( Strings.ID.UN_MULTIPLY_CONNECT_EVERY_OTHER_EVEN )]  //"Every other ply starting from second"
        EveryOtherEven,
        [LocDisplayName( Strings.ID.UN_MULTIPLY_CONNECT_FIRST_ONLY )]  //"First ply only"
        FirstOnly,
        [LocDisplayName( Strings.ID.UN_MULTIPLY_CONNECT_LAST_ONLY )]  //"Last ply only"
        LastOnly,
        [LocDisplayName(Strings.ID.StyleUN_MULTIPLY_CONNECT_MIDDLE_PLY)]  //"Middle Ply"
        MiddlePly,
        [LocDisplayName(Strings.ID.StyleUN_MULTIPLY_CONNECT_MIDDLE_PLIES)]  //"Middle Plies"
        MiddlePlies
    }

    /// <summary>
    /// The chosen mode decides whether an elevation is read as a world value or as an offset from
    /// its level.
    /// </summary>
    public enum ObjectBlockElevationMode
    {
        [LocDisplayName( Strings.ID.UI_ABSOLUTE_WORLD_ELEVATION )] //"Absolute World Elevation" 
        AbsoluteWorld,
        [LocDisplayName( Strings.ID.UI_RELATIVE_LEVEL_ELEVATION )] //"Relative To Level Elevation" 
        RelativeLevel
    }
}
