using System.Collections.Generic;
using LormeNix.Geometry;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An interface to data about wall types.
	/// </summary>
	public interface IWallTypeData : IEntityTypeData
	{
		#region Properties

			/// <summary>
			/// Gets or sets a <see cref="IWallTypeBasicData"/> that holds the wall type definition.
			/// </summary>
			[NameTag("WTD_BasicWallTypeData")]
			IWallTypeBasicData BasicWallTypeData
			{
				// May be null until the wall definition is supplied.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a list of <see cref="IWallPlateData"/> objects that describe the basic data for the top
			/// plates.
			/// </summary>
			[NameTag("WTD_TopPlateData")]
			List<IWallPlateData> TopPlateData
			{
				// One entry per top plate segment; may be null.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a list of <see cref="IWallPlateData"/> objects that describe the basic data for the bottom
			/// plates.
			/// </summary>
			[NameTag("WTD_BottomPlateData")]
			List<IWallPlateData> BottomPlateData
			{
				// One entry per bottom plate segment; may be null.
				get;
				set;
			}

		#endregion Properties
	}
}
