using System;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An interface to basic data about truss types.
	/// </summary>
	public interface IEntityTypeBasicData
	{
		#region Properties

			/// <summary>
			/// Gets or sets a boolean that indicates whether or not clips and seals may be placed on a member of this truss
			/// type in the top chord of a roof plane.  A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsPartOfRoof")]
			bool? IsPartOfRoof
			{
				// Nullable so that "not yet decided" differs from false; treat null as unset
				// rather than as no.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether or not clips and seals may be placed on a member of this truss
			/// type in the bottom chord of a roof plane to which attic panels are attached.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsPartOfFloor")]
			bool? IsPartOfFloor
			{
				// Null means unset, the same as the roof flag; the roof and floor flags are
				// independent and both may be true.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether or not clips and seals may be placed on a member of this truss
			/// type in the bottom chord of a roof plane with attic panels.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsAttic")]
			[Obsolete("This property is obsolete.  Attics are now part of the roof system.", true)]
			bool? IsAttic
			{
				// Marked obsolete with error set to true, so any use fails to compile; attic
				// behaviour now lives under the roof flags.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether or not clips and seals may be placed on a member of this truss
			/// type in the attached to a wall.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsPartOfWall")]
			bool? IsPartOfWall
			{
				// Null means unset; the wall-side counterpart of the roof and floor flags.
				get;
				set;
			}

		#endregion Properties
	}
}
