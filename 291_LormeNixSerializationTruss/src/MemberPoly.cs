/*
 * Describes one member's outline as a list of Point2D, together with its name, a notch flag, an
 * End0 index, a chord type and an optional material Guid.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class MemberPoly
	{
		public string MemberName
		{
			get;
			set;
		}

		public System.Nullable<bool> IsNotch
		{
			get;
			set;
		}

		public System.Nullable<int> End0
		{
			get;
			set;
		}

		public System.Nullable<ChordType> ChordType
		{
			get;
			set;
		}

		public System.Collections.Generic.List<Point2D> Polygon
		{
			get;
			set;
		}

		public System.Nullable<System.Guid> MemberMaterialID
		{
			get;
			set;
		}

		public MemberPoly()
		{
		}

		/// <summary>
		/// The polygon list is stored by reference, so later changes the caller makes to that list
		/// show through Polygon; no vertex count or closure is checked.
		/// </summary>
		public MemberPoly(string memberName, System.Nullable<bool> isNotch, System.Nullable<int> end0, System.Nullable<ChordType> chordType, System.Collections.Generic.List<Point2D> polygon, System.Nullable<System.Guid> memberMaterialID)
		{
			this.MemberName = memberName;
			this.IsNotch = isNotch;
			this.End0 = end0;
			this.ChordType = chordType;
			this.Polygon = polygon;
			this.MemberMaterialID = memberMaterialID;
		}
	}
}
