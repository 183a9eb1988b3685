namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An enumeration indicating the geometry type of a member image.
	/// </summary>
	public enum MemberTypeImageType
	{
		// truss image types

			/// <summary>
			/// A member of this geometry type is a single truss chord.
			/// </summary>
			[NameTag("MTI_Chord")]
			Chord = 0,
			/// <summary>
			/// A member of this geometry type is a single girder truss chord.
			/// </summary>
			[NameTag("MTI_GirderChord")]
			GirderChord = 1,
			/// <summary>
			/// A member of this geometry type is a single horizontal truss chord.
			/// </summary>
			[NameTag("MTI_HorizChord")]
			HorizChord = 2,
			/// <summary>
			/// A member of this geometry type is a single girder horizontal truss chord.
			/// </summary>
			[NameTag("MTI_GirderHorizChord")]
			GirderHorizChord = 3,
			/// <summary>
			/// A member of this geometry type is a single truss web.
			/// </summary>
			[NameTag("MTI_Web")]
			Web = 4,
			/// <summary>
			/// A member of this geometry type is a single girder truss web.
			/// </summary>
			[NameTag("MTI_GirderWeb")]
			GirderWeb = 5,
			/// <summary>
			/// A member of this geometry type is a single vertical truss web.
			/// </summary>
			[NameTag("MTI_VertWeb")]
			VertWeb = 6,
			/// <summary>
			/// A member of this geometry type is a single girder vertical truss web.
			/// </summary>
			[NameTag("MTI_GirderVertWeb")]
			GirderVertWeb = 7,
			/// <summary>
			/// A member of this geometry type is a single truss ledger.
			/// </summary>
			[NameTag("MTI_Ledger")]
			Ledger = 8,
			/// <summary>
			/// A member of this geometry type is a single wedge.
			/// </summary>
			[NameTag("MTI_Wedge")]
			Wedge = 9,
			/// <summary>
			/// A member of this geometry type is a member of the turbo web style.
			/// </summary>
			[NameTag("MTI_TurboWeb")]
			TurboWeb = 10,
			/// <summary>
			/// A member of this geometry type is a metal plate web.
			/// </summary>
			[NameTag("MTI_MetalWeb")]
			MetalWeb = 11,
			/// <summary>
			/// A member of this geometry type is a block.
			/// </summary>
			[NameTag("MTI_Block")]
			Block = 12,
			/// <summary>
			/// A member of this geometry type is strongback bracing.
			/// </summary>
			[NameTag("MTI_StrongbackBracing")]
			StrongbackBracing = 13,
			/// <summary>
			/// A member of this geometry type is a scab (a member between members).
			/// </summary>
			[NameTag("MTI_Scab")]
			Scab = 14,
			/// <summary>
			/// A member of this geometry type has an end condition that is trimmable.
			/// </summary>
			[NameTag("MTI_TrimmableEnd")]
			TrimmableEnd = 15,
			/// <summary>
			/// A member of this geometry type is used on a parapet of a building.
			/// </summary>
			[NameTag("MTI_Parapet")]
			Parapet = 16,

		// wall image types

			/// <summary>
			/// A member of this geometry type is a stud.
			/// </summary>
			[NameTag("MTI_Stud")]
			Stud = 1000,
			/// <summary>
			/// A member of this geometry type is a critical stud.
			/// </summary>
			[NameTag("MTI_CriticalStud")]
			CriticalStud = 1001,
			/// <summary>
			/// A member of this geometry type is a flat stud.
			/// </summary>
			[NameTag("MTI_FlatStud")]
			FlatStud = 1002,
			/// <summary>
			/// A member of this geometry type is a wall plate.
			/// </summary>
			[NameTag("MTI_WallPlate")]
			WallPlate = 1003,
			/// <summary>
			/// A member of this geometry type is a header.
			/// </summary>
			[NameTag("MTI_Header")]
			Header = 1004,
			/// <summary>
			/// A member of this geometry type is nog.
			/// </summary>
			[NameTag("MTI_Nog")]
			Nog = 1005,
	}
}
