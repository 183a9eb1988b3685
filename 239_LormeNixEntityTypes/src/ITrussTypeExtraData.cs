using System;
using System.Linq;
using LormeNix.EntityTypes;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An interface to extra data about truss types.
	/// </summary>
	public interface ITrussTypeExtraData
	{
		#region Properties

			/// <summary>
			/// Gets or sets the preferred design spacing as a float.
			/// </summary>
			[NameTag("TTD_DesignSpacing")]
			float? DesignSpacing
			{
				// Null means no preferred spacing.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the horizontal distance measured from left to right of a truss type.  This is the distance
			/// from the left-most support to the right-most support.  The distance is measured to the end of tails, not
			/// to the end of the overhang beyond a supporting during the truss design.
			/// </summary>
			[NameTag("TTD_Span")]
			float? Span
			{
				// Measured support to support up to the tail ends, leaving out any overhang beyond
				// a support.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the dynamic jack span range as an array of floats.
			/// </summary>
			[NameTag("TTD_DynamicJackSpanRange")]
			float[] DynamicJackSpanRange
			{
				// No length is enforced on this array; consumers decide how many entries form the
				// range, and it may be null.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the entity set number.
			/// </summary>
			[NameTag("TTD_EntitySetNumber")]
			int? EntitySetNumber
			{
				// Null means the type belongs to no set.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the entity set type as an EntitySetType.
			/// </summary>
			[NameTag("TTD_EntitySetType")]
			EntitySetType? EntitySetType
			{
				// Nullable; used alongside EntitySetNumber.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the value that indicates whether the top chord is not the same as the roof slope.
			/// </summary>
			[NameTag("TTD_TCSlopeNotEqualToRoofSlope")]
			bool? SlopeNotEqualToRoofSlope
			{
				// Null means unset; true means the top chord pitch differs from the roof slope.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the supported gable percentage.
			/// </summary>
			[NameTag("TTD_SupportedGablePercentage")]
			float? SupportedGablePercentage
			{
				// No range is enforced; the percentage scale is left to consumers.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the type of gable the truss uses.
			/// </summary>
			[NameTag("TTD_GableType")]
			GableType? GableType
			{
				// Null means unset, which is not the same as GableType.None.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the girder property.
			/// </summary>
			[NameTag("TTD_GirderProperty")]
			bool? GirderProperty
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets whether the truss type contains its conventional layout room.
			/// </summary>
			[NameTag("TTD_ContainsRoom")]
			bool? ContainsRoom
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets whether the truss type contains vertical webs in the stub webs.
			/// </summary>
			[NameTag("TTD_ContainsVerticalWebs")]
			bool? ContainsVerticalWebs
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets whether the truss type contains strapped gable studs.
			/// </summary>
			[NameTag("TTD_ContainsStrappedGableStuds")]
			bool? ContainsStrappedGableStuds
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the truss type's conventional tail bearing locations.
			/// </summary>
			[NameTag("TTD_TailBearingLocations")]
			TailBearingLocations? TailBearingLocations
			{
				// A flags value, so several chord ends may be combined; None means no tail
				// conventions are defined, and null means the value was never set.
				get;
				set;
			}

		#endregion Properties
	}
}
