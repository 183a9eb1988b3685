/*
 * Extends the shared roof end-detail snapshot with bottom-chord end values. The base constructor
 * runs first and copies the common end-detail fields from the same source. The body then copies
 * the detail type, the ledger pocket offset, the end vertical offset and the trim flag.
 */
using System;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
	[Serializable]
	public class ExchangeRoofBottomChordEndData : ExchangeRoofEndDetailData, IRoofBottomChordEndData
	{
		private RoofBottomChordEndDetailTypes _bottomChordEndDetailType;
		private float _bottomChordLedgerPocketOffset;
		private float _endVerticalOffset;
		private bool _trimBottomChordToEndVertical;

		public ExchangeRoofBottomChordEndData(IRoofBottomChordEndData from)
			: base(from)
		{
			_bottomChordEndDetailType = from.BottomChordEndDetailType;
			_bottomChordLedgerPocketOffset = from.BottomChordLedgerPocketOffset;
			_endVerticalOffset = from.EndVerticalOffset;
			_trimBottomChordToEndVertical = from.TrimBottomChordToEndVertical;
		}

		public RoofBottomChordEndDetailTypes BottomChordEndDetailType => _bottomChordEndDetailType;

		public float BottomChordLedgerPocketOffset => _bottomChordLedgerPocketOffset;

		public float EndVerticalOffset => _endVerticalOffset;

		public bool TrimBottomChordToEndVertical => _trimBottomChordToEndVertical;
	}
}
