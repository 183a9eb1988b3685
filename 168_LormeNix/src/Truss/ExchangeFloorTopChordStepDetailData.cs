/*
 * Takes a read-only, serializable snapshot of an IFloorTopChordStepDetailData. The constructor
 * copies the inner and outer pair values, the detail type and the step geometry into readonly
 * fields, so they cannot change after construction. Six interface members are not read from the
 * source: AdditionalChordLength, RibbonDepth, FullVerticals, Verticals, VerticalWebOffset and
 * ChordExtensionBeyondVerticals. Each of these returns a constant zero, whatever the source held.
 * Code that reads one of these from the copy therefore sees 0, not the value on the object it was
 * built from.
 */
using System;
using LormeNix.ModeledTruss.Details;
using LormeNix.Utilities;

namespace LormeNix.Truss
{
	[Serializable]
	public class ExchangeFloorTopChordStepDetailData : IFloorTopChordStepDetailData
	{
		private readonly float _innerOverlapDistance;
		private readonly float _outerOverlapDistance;
		private readonly float _innerShortChordLength;
		private readonly float _outerShortChordLength;
		private readonly FloorTopChordStepDetailType _detailType;
		private readonly float _innerRibbonWidth;
		private readonly float _outerRibbonWidth;
		private readonly int _innerVerticals;
		private readonly int _outerVerticals;
		private readonly int _innerCutShortTopChordByVerticals;
		private readonly int _outerCutShortTopChordByVerticals;
		private readonly float _stepDropDistance;
		private readonly float _pitch;
		private readonly float _stepFloorLength;
		private readonly bool _isLeftDetail;
		private readonly bool _isNearTrussEnd;

		public ExchangeFloorTopChordStepDetailData(IFloorTopChordStepDetailData from)
		{
			_innerOverlapDistance = from.InnerOverlapDistance;
			_outerOverlapDistance = from.OuterOverlapDistance;
			_innerShortChordLength = from.InnerShortChordLength;
			_outerShortChordLength = from.OuterShortChordLength;
			_detailType = from.DetailType;
			_innerRibbonWidth = from.InnerRibbonWidth;
			_outerRibbonWidth = from.OuterRibbonWidth;
			_innerVerticals = from.InnerVerticals;
			_outerVerticals = from.OuterVerticals;
			_innerCutShortTopChordByVerticals = from.InnerCutShortTopChordByVerticals;
			_outerCutShortTopChordByVerticals = from.OuterCutShortTopChordByVerticals;
			_stepDropDistance = from.StepDropDistance;
			_pitch = from.Pitch;
			// The source's StepLength is stored in _stepFloorLength; the field name differs from
			// the property that returns it.
			_stepFloorLength = from.StepLength;
			_isLeftDetail = from.IsLeftDetail;
			_isNearTrussEnd = from.IsNearTrussEnd;
		}

		/// <summary>
		/// Not copied from the source; it is always 0.0f for any instance of this class.
		/// </summary>
		public float AdditionalChordLength => 0.0f;

		public float InnerOverlapDistance => _innerOverlapDistance;

		public float OuterOverlapDistance => _outerOverlapDistance;

		public float InnerShortChordLength => _innerShortChordLength;

		public float OuterShortChordLength => _outerShortChordLength;

		public FloorTopChordStepDetailType DetailType => _detailType;

		/// <summary>
		/// Always 0.0f; only the inner and outer ribbon widths are carried over.
		/// </summary>
		public float RibbonDepth => 0.0f;

		public float InnerRibbonWidth => _innerRibbonWidth;

		public float OuterRibbonWidth => _outerRibbonWidth;

		/// <summary>
		/// FullVerticals and Verticals both stay 0; the copied vertical counts are only the
		/// InnerVerticals and OuterVerticals pair.
		/// </summary>
		public int FullVerticals => 0;

		public int Verticals => 0;

		public int InnerVerticals => _innerVerticals;

		public int OuterVerticals => _outerVerticals;

		public int InnerCutShortTopChordByVerticals => _innerCutShortTopChordByVerticals;

		public int OuterCutShortTopChordByVerticals => _outerCutShortTopChordByVerticals;

		/// <summary>
		/// VerticalWebOffset and ChordExtensionBeyondVerticals are fixed at 0.0f and are not taken
		/// from the source.
		/// </summary>
		public float VerticalWebOffset => 0.0f;

		public float ChordExtensionBeyondVerticals => 0.0f;

		public float StepDropDistance => _stepDropDistance;

		public float Pitch => _pitch;

		public float StepLength => _stepFloorLength;

		public bool IsLeftDetail => _isLeftDetail;

		public bool IsNearTrussEnd => _isNearTrussEnd;
	}
}
