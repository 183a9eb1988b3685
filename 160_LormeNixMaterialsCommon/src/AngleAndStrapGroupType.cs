namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of angle and strap group type.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>

	public enum AngleAndStrapGroupType
	{
		/// <summary>
		/// Values come from position, with None at 0. New members go at the end.
		/// </summary>
		None,

        FramingAngle,
        Miscellaneous,
        /// <summary>Value no longer supported</summary>
        [System.Obsolete("Value no longer supported", true)]
		CoiledStrapping,
		/// <summary>
		/// The obsolete member stays in place so that HeaderHanger and every later value keep their
		/// numbers.
		/// </summary>
		HeaderHanger,
        TwistStrap,
        MasonryStrap,
        ConnectorStrap,
        Strap,
        KneeBrace,
        LaterialJoistConnector,
        FramingPlate,
        PreBentStrap,
        PermanentWoodFoundationStrap,
        StudPlateTie,
        PlateTie,
        StudStrap,
        WallStrap,
        // Groups the angle and strap handles (part 162) sort into straps and angles.
        Strap1,
        Strap2,
        SLRip,
        StrapFoolProof,
        StrapLine16,
        StrapLine18,
        StrapLine20,
        StrapLine26,
        StrapLine30,
        Angle,
        Angle4,
        ThreeSidedAngle,
        AngleLine16,
        AngleLine20,
        AngleLine30,
    }
}
