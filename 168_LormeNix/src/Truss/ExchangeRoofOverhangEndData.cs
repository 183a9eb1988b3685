/*
 * Extends the shared roof end-detail snapshot with the overhang detail type and vertical offset,
 * which are copied after the base constructor has copied the common end values.
 */
using System;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
	[Serializable]
	public class ExchangeRoofOverhangEndData : ExchangeRoofEndDetailData, IRoofOverhangEndData
	{
		private float _verticalOffset;
		private RoofOverhangEndDetailType _overhangEndDetailType;

		public ExchangeRoofOverhangEndData(IRoofOverhangEndData from)
			: base(from)
		{
			_overhangEndDetailType = from.OverhangEndDetailType;
			_verticalOffset = from.VerticalOffset;
		}

		public RoofOverhangEndDetailType OverhangEndDetailType => _overhangEndDetailType;

		public float VerticalOffset => _verticalOffset;
	}
}
