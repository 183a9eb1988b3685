/*
 * Records one nailing spot: a Point2D location, the side, a nail type given by string ID, an
 * optional count and a flag.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class NailLocation
	{
		public Point2D Location
		{
			get;
			set;
		}

		public System.Nullable<SideEnum> Side
		{
			get;
			set;
		}

		public string NailTypeID
		{
			get;
			set;
		}

		/// <summary>
		/// This is nullable and unchecked, so a zero or negative count is stored as given.
		/// </summary>
		public System.Nullable<int> Count
		{
			get;
			set;
		}

		public System.Nullable<NailLocFlagEnum> Flag
		{
			get;
			set;
		}

		public NailLocation()
		{
		}

		public NailLocation(Point2D location, System.Nullable<SideEnum> side, string nailTypeID, System.Nullable<int> count, System.Nullable<NailLocFlagEnum> flag)
		{
			this.Location = location;
			this.Side = side;
			this.NailTypeID = nailTypeID;
			this.Count = count;
			this.Flag = flag;
		}
	}
}
