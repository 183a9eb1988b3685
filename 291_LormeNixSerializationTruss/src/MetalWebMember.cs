/*
 * Holds the data of a posi piece behind the ITrussMember and IPiece contracts: its PosiInfo, the
 * Member it overlaps, integer type and top-side codes, an outline polygon and a string ID.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class MetalWebMember : ITrussMember, IPiece
	{
		/// <summary>
		/// Always returns typeof(MetalWebMember), whatever the instance holds, so code that reads
		/// Type through either interface sees this class.
		/// </summary>
		public System.Type Type
		{
			get
			{
				return typeof(MetalWebMember);
			}
		}

		public PosiInfo PosiInfo
		{
			get;
			set;
		}

		public Member MemberOverlapsPosi
		{
			get;
			set;
		}

		public System.Nullable<int> PosiType
		{
			get;
			set;
		}

		public System.Nullable<int> TopSide
		{
			get;
			set;
		}

		public System.Collections.Generic.List<Point2D> PosiPolygon
		{
			get;
			set;
		}

		public string PosiID
		{
			get;
			set;
		}

		public MetalWebMember()
		{
		}

		public MetalWebMember(PosiInfo posiInfo, Member memberOverlapsPosi, System.Nullable<int> posiType, System.Nullable<int> topSide, System.Collections.Generic.List<Point2D> posiPolygon, string posiID)
		{
			this.PosiInfo = posiInfo;
			this.MemberOverlapsPosi = memberOverlapsPosi;
			this.PosiType = posiType;
			this.TopSide = topSide;
			this.PosiPolygon = posiPolygon;
			this.PosiID = posiID;
		}
	}
}
