/*
 * Holds four LongBevel values, one for each bottom/top and front/back combination. The constructor
 * assigns them through this because its parameters share the properties' names.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class MitreLong
	{
		public LongBevel lbBottomFront
		{
			get;
			set;
		}

		public LongBevel lbBottomBack
		{
			get;
			set;
		}

		public LongBevel lbTopFront
		{
			get;
			set;
		}

		public LongBevel lbTopBack
		{
			get;
			set;
		}

		public MitreLong()
		{
		}

		public MitreLong(LongBevel lbBottomFront, LongBevel lbBottomBack, LongBevel lbTopFront, LongBevel lbTopBack)
		{
			this.lbBottomFront = lbBottomFront;
			this.lbBottomBack = lbBottomBack;
			this.lbTopFront = lbTopFront;
			this.lbTopBack = lbTopBack;
		}
	}
}
