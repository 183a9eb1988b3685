/*
 * Describes one panel between a start and an end Joint2: a sheathed flag, permanent and temporary
 * PanelBracing, a panel number, a side Location, and design and loading types.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class Panel2
	{
		public System.Nullable<bool> IsPanelSheathed
		{
			get;
			set;
		}

		/// <summary>
		/// Permanent and temporary bracing are separate PanelBracing references, and the
		/// constructor does not check whether they are the same instance.
		/// </summary>
		public PanelBracing BracingPermanent
		{
			get;
			set;
		}

		public PanelBracing BracingTemporary
		{
			get;
			set;
		}

		/// <summary>
		/// jpStart and jpEnd hold Joint2 references as given; nothing checks that they differ or
		/// that they are non-null.
		/// </summary>
		public Joint2 jpStart
		{
			get;
			set;
		}

		public Joint2 jpEnd
		{
			get;
			set;
		}

		public System.Nullable<int> iPanelNo
		{
			get;
			set;
		}

		public System.Nullable<Location> iLeft_or_Right
		{
			get;
			set;
		}

		public System.Nullable<PanelDesignType> iTypeDesign
		{
			get;
			set;
		}

		public System.Nullable<PanelLoadingType> iTypeLoading
		{
			get;
			set;
		}

		public Panel2()
		{
		}

		/// <summary>
		/// Parameter and property names match, so each value is assigned through this.
		/// </summary>
		public Panel2(System.Nullable<bool> isPanelSheathed, PanelBracing bracingPermanent, PanelBracing bracingTemporary, Joint2 jpStart, Joint2 jpEnd, System.Nullable<int> iPanelNo, System.Nullable<Location> iLeft_or_Right, System.Nullable<PanelDesignType> iTypeDesign, System.Nullable<PanelLoadingType> iTypeLoading)
		{
			this.IsPanelSheathed = isPanelSheathed;
			this.BracingPermanent = bracingPermanent;
			this.BracingTemporary = bracingTemporary;
			this.jpStart = jpStart;
			this.jpEnd = jpEnd;
			this.iPanelNo = iPanelNo;
			this.iLeft_or_Right = iLeft_or_Right;
			this.iTypeDesign = iTypeDesign;
			this.iTypeLoading = iTypeLoading;
		}
	}
}
