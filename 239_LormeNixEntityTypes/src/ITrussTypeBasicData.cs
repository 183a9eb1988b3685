using System;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An interface to basic data about truss types.
	/// </summary>
	public interface ITrussTypeBasicData : IEntityTypeBasicData
	{
		#region Properties

			/// <summary>
			/// Gets or sets a boolean that indicates whether the member is detail only and is to be ignored for rating.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsDetailOnly")]
			[Obsolete("This property is obsolete.  Use IsStructuralComponent instead.", true)]
			bool? IsDetailOnly
			{
				// Obsolete as an error; IsStructuralComponent now carries this meaning.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether the member will be treated as a support for other trusses.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsSupportEntity")]
			bool? IsSupportEntity
			{
				// Null means unset and is distinct from false.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a <see cref="ITrussTypeClassData"/> object that holds all of the "is" properties. These are
			/// set during optimization to see if we can use a greater, more generic, truss type.
			/// </summary>
			[NameTag("TTD_TrussClass")]
			ITrussTypeClassData TrussClass
			{
				// These classification flags are set during optimization, so they may still be
				// unset beforehand.
				get;
				set;
			}
			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type supports roof material.
			/// </summary>
			[NameTag("TTD_SupportsRoofMaterial")]
			bool? SupportsRoofMaterial
			{
				// Null means unset.
				get;
				set;
			}
			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type supports ceiling material.
			/// </summary>
			[NameTag("TTD_SupportsRoofMaterial")]
			bool? SupportsCeilingMaterial
			{
				// Shares the TTD_SupportsRoofMaterial tag with the roof and floor flags, so all
				// three show the same display text.
				get;
				set;
			}
			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type supports floor material.
			/// </summary>
			[NameTag("TTD_SupportsRoofMaterial")]
			bool? SupportsFloorMaterial
			{
				// Also uses the TTD_SupportsRoofMaterial tag.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether the member is a structural component.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsStructuralComponent")]
			bool? IsStructuralComponent
			{
				// Replaces IsDetailOnly; null means unset.
				get;
				set;
			}

		#endregion Properties
	}
}
