/*
 * Describes a run of outlookers: start and end positions, spacing, size, notch direction,
 * orientation, an optional material Guid and a notched flag.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class OutlookerInfo
	{
		public System.Nullable<float> Start
		{
			get;
			set;
		}

		public System.Nullable<float> End
		{
			get;
			set;
		}

		/// <summary>
		/// Nothing ties Spacing to the Start–End range, and a zero or null spacing is stored as
		/// given.
		/// </summary>
		public System.Nullable<float> Spacing
		{
			get;
			set;
		}

		public System.Nullable<OutlookersSizeEnum> Size
		{
			get;
			set;
		}

		public System.Nullable<OutlookersDirecEnum> NotchDirec
		{
			get;
			set;
		}

		public System.Nullable<OutlookersOrientationEnum> Orientation
		{
			get;
			set;
		}

		public System.Nullable<System.Guid> MaterialID
		{
			get;
			set;
		}

		/// <summary>
		/// This flag is kept separate from NotchDirec; the class does not require a direction when
		/// Notched is true.
		/// </summary>
		public System.Nullable<bool> Notched
		{
			get;
			set;
		}

		public OutlookerInfo()
		{
		}

		public OutlookerInfo(System.Nullable<float> start, System.Nullable<float> end, System.Nullable<float> spacing, System.Nullable<OutlookersSizeEnum> size, System.Nullable<OutlookersDirecEnum> notchDirec, System.Nullable<OutlookersOrientationEnum> orientation, System.Nullable<System.Guid> materialID, System.Nullable<bool> notched)
		{
			this.Start = start;
			this.End = end;
			this.Spacing = spacing;
			this.Size = size;
			this.NotchDirec = notchDirec;
			this.Orientation = orientation;
			this.MaterialID = materialID;
			this.Notched = notched;
		}
	}
}
