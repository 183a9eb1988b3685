using System.Collections.Generic;
using LormeNix.Geometry;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An interface to data about truss types.
	/// </summary>
	public interface ITrussTypeData : IEntityTypeData
	{
		#region Properties

			/// <summary>
			/// Gets or sets a <see cref="ITrussTypeBasicData"/> that holds the truss size definition.
			/// </summary>
			[NameTag("TTD_BasicTrussTypeData")]
			ITrussTypeBasicData BasicTrussTypeData
			{
				// May be null when basic data has not been supplied.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a <see cref="ITrussTypeExtraData"/> that holds data relating to the truss but not
			/// used to dictate or complete the truss design.
			/// </summary>
			[NameTag("TTD_ExtraTrussTypeData")]
			ITrussTypeExtraData ExtraTrussTypeData
			{
				// Holds data that does not drive the design, so changing it should not change the
				// truss geometry.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a list of <see cref="ITrussChordData"/> objects that describe the basic data for the top
			/// chords.
			/// </summary>
			[NameTag("TTD_TopChordData")]
			List<ITrussChordData> TopChordData
			{
				// One entry per top chord segment; the list may be empty or null.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a list of <see cref="ITrussChordData"/> objects that describe the basic data for the bottom
			/// chords.
			/// </summary>
			[NameTag("TTD_BottomChordData")]
			List<ITrussChordData> BottomChordData
			{
				// One entry per bottom chord segment.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a list of <see cref="IPlaneData"/> objects that describe the basic data for the top
			/// chord planes.
			/// </summary>
			[NameTag("TTD_TopChordPlaneData")]
			List<IPlaneData> TopChordPlaneData
			{
				// Describes planes, separately from the chord segment geometry.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a list of <see cref="IPlaneData"/> objects that describe the basic data for the bottom
			/// chord planes.
			/// </summary>
			[NameTag("TTD_BottomChordPlaneData")]
			List<IPlaneData> BottomChordPlaneData
			{
				// The bottom chord counterpart of TopChordPlaneData.
				get;
				set;
			}

		#endregion Properties
	}
}
