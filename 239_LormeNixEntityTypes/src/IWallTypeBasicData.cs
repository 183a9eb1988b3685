namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An interface to basic data about wall types.
	/// </summary>
	public interface IWallTypeBasicData : IEntityTypeBasicData
	{
		#region Properties

			/// <summary>
			/// Gets or sets a value indicating whether the wall type is truly a wall.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("WTD_IsWall")]
			bool? IsWall
			{
				// Null means unset; false marks a wall type that is not truly a wall.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a value indicating a type of construction of the wall.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("WTD_Construction")]
			WallConstructionType? Construction
			{
				// NotAWall is a real value here, distinct from null, which means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a value indicating the location type of the wall.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("WTD_Location")]
			WallLocationType? Location
			{
				// NotAWall means the wall was not identified as a wall; null means unset.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a value indicating the support type of the wall.
			/// A null value indicates that this has not been set.
			/// </summary>
			[NameTag("WTD_SupportType")]
			WallSupportType? SupportType
			{
				// NotAWall is not the same as NonLoadBearing; both are distinct from null.
				get;
				set;
			}

		#endregion Properties
	}
}
