namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The webbing directions a speed web zone offers in the grid, in its picker's order.
	/// </summary>
	public enum WebbingDirectionEnum
	{
		Vertical,
		Single,
		Multiple,
		NorthWest,
		SouthEast,
		Equal,
		Converging,
		Parallel,
	}

	/// <summary>
	/// The wood web patterns a speed web zone offers in the grid, in its picker's order; an X
	/// pattern as well.
	/// </summary>
	public enum WoodWebPatternEnum
	{
		Vees,
		NVees,
		Warren,
		XX_Pattern,
	}

	/// <summary>
	/// Whether the truss gets automatic struts.
	/// </summary>
	public enum AutoStrutOptions
	{
		Disable,
		Enable,
	}

	/// <summary>
	/// Where an automatic strut's symbol is placed.
	/// </summary>
	public enum AutoStrutSymbolLocationOptions
	{
		Center,
	}

	/// <summary>
	/// How roof members are spaced: along the plan, vertically, square to the roof, or along the
	/// plan at the bearing height.
	/// </summary>
	public enum RoofMemberSpacingOrientation
	{
		Horizontal,
		Vertical,
		Perpendicular,
		HorizontalToBearingHeight,
	}

	/// <summary>
	/// How a rafter carries load: not as a support, as an umbrella, or on an upper bearing.
	/// </summary>
	public enum LoadSupportType
	{
		NonLoadSupport,
		Umbrella,
		UpperBearing,
	}

	/// <summary>
	/// Where a lay-in gable's label goes: the label settings' default place, or the place the
	/// system works out.
	/// </summary>
	public enum LabelLocation
	{
		Default,
		SystemDefined,
	}

	/// <summary>
	/// How a lay-in gable's profile is cut: plumb.
	/// </summary>
	public enum LayinGableProfileMethods
	{
		Plumb,
	}

	/// <summary>
	/// How a truss's top chord is stacked on an end: off, none, raked, springers, king post,
	/// square, notched or split segments, or a stacked chord (exterior, interior, bottom).
	/// </summary>
	public enum TrussStackedChord
	{
		Disabled,
		None,
		StackedNone,
		Auto,
		RakedTop,
		SpringerBoth,
		KingPost,
		Square,
		Notched,
		Split,
		ExteriorTopChord,
		InteriorTopChord,
		BottomChord,
		// Part 088's outlooker framing: outrigger outlookers, and two vertical members.
		Outrigger,
		TwoVertical,
	}

	/// <summary>
	/// Where a stacked top chord is notched or applied: from inside, outside or vertically,
	/// always, on the long or short side, overlapped, or between the top (and bottom) chords.
	/// </summary>
	public enum TrussStackedChordApplication
	{
		NotchFromInside,
		NotchFromOutside,
		NotchVertical,
		Always,
		LongSide,
		ShortSide,
		Overlap,
		BetweenTop,
		BetweenTopAndBottom,
	}

	/// <summary>
	/// The plies of a lay-in gable's sheathing: one.
	/// </summary>
	public enum SheathPly
	{
		OnePly,
	}
}
