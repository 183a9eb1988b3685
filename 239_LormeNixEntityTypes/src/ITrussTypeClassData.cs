using System;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An interface to basic data about truss types classification and use.
	/// </summary>
	public interface ITrussTypeClassData
	{
		#region Properties

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a diagonal web-style truss.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsTruss")]
			bool? IsTruss
			{
				// Every flag in this interface is a three-state bool?, and null always means "not
				// yet classified" rather than false.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a detail truss.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsDetailTruss")]
			bool? IsDetailTruss
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a single member.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsSingleMember")]
			bool? IsSingleMember
			{
				// Now also covers beams, which were formerly IsBeam.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a beam.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsBeam")]
			[Obsolete("This property is obsolete.  Beams should now be classified using IsSingleMember.", true)]
			bool? IsBeam
			{
				// Obsolete as an error; classify beams with IsSingleMember.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a lay-in gable (a.k.a. a filler)
			/// to be placed within the gable of a girder.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsLayinGable")]
			bool? IsLayinGable
			{
				// Marks a filler that sits inside a girder's gable.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is blocking (single vertical member that
			/// spans a constant height range.  Normally only used in the bottom chord of a roof plane with attic rooms).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsBlocking")]
			bool? IsBlocking
			{
				// Its height range is constant, unlike IsClosure, whose length varies.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a fascia (truss to which the overhangs attach).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsFascia")]
			bool? IsFascia
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a valley (truss that is roof-like to which
			/// other trusses are supported so that the supported trusses touch each other).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsValley")]
			bool? IsValley
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a jack truss (truss is supported by another
			/// truss).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsJackTruss")]
			bool? IsJackTruss
			{
				// Set when this truss is carried by another truss rather than by a wall.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a gable (a vertical bracing member that allows
			/// a diaphragm to be created at an end of a roof plane).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsGable")]
			bool? IsGable
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a post (column).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsPost")]
			bool? IsPost
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a ledger.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsLedger")]
			bool? IsLedger
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a ribbon.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsRibbon")]
			bool? IsRibbon
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a closure (a single vertical member whose
			/// length is determined by the difference in height between the two planes adjacent to the closure, not constant).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsClosure")]
			bool? IsClosure
			{
				// Its length follows the height difference between the two adjacent planes, which
				// sets it apart from IsBlocking.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a header.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsHeader")]
			bool? IsHeader
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is an underpurlin (material is expected to be placed under a chord, not
			/// integrated into it).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsUnderpurlin")]
			bool? IsUnderpurlin
			{
				// Set when material sits under a chord instead of forming part of it.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a verge sprocket (a backing member is cut to an L-shape 
			/// to create an eave overhang at a gable).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsVergeSprocket")]
			bool? IsVergeSprocket
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a hanging beam (a beam used in a hanger between
			/// two other supporting members).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsHangingBeam")]
			bool? IsHangingBeam
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a parapet attachment (a type used to attach parapets to roofs).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsParapetAttachment")]
			bool? IsParapetAttachment
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a skirt truss (a member is used used to skirt a porch).
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsSkirtTruss")]
			bool? IsSkirtTruss
			{
				// Null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a boolean that indicates whether this truss type is a hinged piggyback truss .
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("TTD_IsHingedPiggyBackTruss")]
			bool? IsHingedPiggyBackTruss
			{
				// Null means unset.
				get;
				set;
			}
		#endregion Properties
	}
}
