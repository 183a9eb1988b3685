using System;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The end condition that a custom detail applies to.
	/// </summary>
	public enum CustomDetailCondition
	{
		Overhang,
		Heel,
		EndVertical,
		BottomChordEnd,
		TopChordEnd,
		VerticalStep,
        /// <summary>
        /// Obsolete. The compiler warns on any use of ShapeDetail, but the value still exists and
        /// can still be stored.
        /// </summary>
        [Obsolete("Will not be supported with initial release")]
        ShapeDetail,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        None = 7,
        // Read by the truss display properties (part 318) under these names, after None.
        AlwaysCustomDetail,
        Bottom,
        BottomChordDetail,
        CustomDetail_Option,
        Custom_Option,
        Flush,
        HeelUnderTie,
        Roof,
        RoofVerticalEnd,
        Top,
        TopChord,
        Undefined,
        UsePickerProperty,
        UsePointLoadsProperty,
        Vertical,
        VerticalPitchBreak,
        VerticalSeatCut,
	}
}
