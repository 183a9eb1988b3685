using LormeNix.Geometry;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// Basic information about a plate of a wall type.
	/// </summary>
	public interface IWallPlateData
	{
		#region Properties

			/// <summary>
			/// Gets or sets the plate starting point.
			/// </summary>
			[NameTag("WTD_StartPoint")]
			Point2D StartPoint
			{
				// Coordinates are in the wall's two-dimensional frame.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the plate ending point.
			/// </summary>
			[NameTag("WTD_EndPoint")]
			Point2D EndPoint
			{
				// Together with StartPoint this fixes the plate's extent and slope.
				get;
				set;
			}

			/// <summary>
			/// Gets the pitch of the plate.
			/// </summary>
			[NameTag("WTD_Pitch")]
			float Pitch
			{
				// Get-only, so it is derived from the start and end points rather than assigned.
				get;
			}

		#endregion Properties
	}
}
