using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An interface to data common to both truss types and wall types.
	/// </summary>
	public interface IEntityTypeData
	{
		#region Properties

		/// <summary>
			/// Gets or sets an <see cref="EntityTypeUsageCategory"/> that indicates what part of the building
			/// the truss is used.
			/// </summary>
			[NameTag("TTD_UsageCat")]
			EntityTypeUsageCategory Usage
			{
				// Usage has no nullable form, so a value that was never set reads as Unknown,
				// which is zero.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a list of <see cref="EntityTypeMember"/> objects that shows all of the member types
			/// used by this truss type, whether they are used exclusively or in combination with other members.  This
			/// can be null if no members are used for a truss type.
			/// </summary>
			[NameTag("TTD_MemberTypes")]
			List<EntityTypeMember> MemberTypes
			{
				// Null is allowed and means no members, so enumerate only after a null check.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a list of <see cref="IEntityConnection"/> objects that describes the data associated with the support entity
			/// on which this type is supported.  This is not required for all types.
			/// </summary>
			[NameTag("TTD_SupportedEntityData")]
			List<IEntityConnection> SupportedEntityData
			{
				// Describes what this type rests on; this list and SupportingEntityData are kept
				// apart, and one may be null while the other is filled.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a list of <see cref="IEntityConnection"/> objects that describes the data associated with the entity
			/// supported by this type.  This is not required for all types.
			/// </summary>
			[NameTag("TTD_SupportingEntityData")]
			List<IEntityConnection> SupportingEntityData
			{
				// Describes what rests on this type; the mirror image of SupportedEntityData.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets an <see cref="EntityLocationRegion"/> that specifies the region of the building, relative to building coordinates,
			/// from which to extract data about this type.
			/// </summary>
			[NameTag("TTD_Region")]
			EntityLocationRegion? Region
			{
				// Nullable; null means no region filter is applied when data is pulled for this
				// type.
				get;
				set;
			}

		#endregion Properties
	}
}
