/*
 * Takes a serializable snapshot of the values shared by roof end details: leg-down plies and
 * offsets, the additional vertical style, the overlap distance and the bottom-chord adjustment.
 * The bottom-chord end, heel end and overhang end exchange classes derive from it and pass their
 * own source to this constructor before copying their own values. The fields are not readonly, but
 * no member here writes them after construction, so each property returns exactly what the source
 * held at copy time.
 */
using System;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
	[Serializable]
	public class ExchangeRoofEndDetailData : IRoofEndDetailData
	{
		private int _additionalLegDownEndVerticalPlies;
		private AdditionalVerticalStyleType _additionalVerticalStyle;
		private bool _isLegDown;
		private float _legDownAdditionalVerticalOffset;
		private int _legDownEndVerticalPlies;
		private float _legDownVerticalOffset;
		private float _overlapDistance;
		private float _legDownBCAdjustment;

		/// <summary>
		/// Reads each of the eight members from the source once. A null source throws a
		/// NullReferenceException on the first read.
		/// </summary>
		public ExchangeRoofEndDetailData(IRoofEndDetailData from)
		{
			_additionalLegDownEndVerticalPlies = from.AdditionalLegDownEndVerticalPlies;
			_additionalVerticalStyle = from.AdditionalVerticalStyle;
			_isLegDown = from.IsLegDown;
			_legDownAdditionalVerticalOffset = from.LegDownAdditionalVerticalOffset;
			_legDownEndVerticalPlies = from.LegDownEndVerticalPlies;
			_legDownVerticalOffset = from.LegDownVerticalOffset;
			_overlapDistance = from.OverlapDistance;
			_legDownBCAdjustment = from.LegDownBCAdjustment;
		}

		public int AdditionalLegDownEndVerticalPlies => _additionalLegDownEndVerticalPlies;

		public AdditionalVerticalStyleType AdditionalVerticalStyle => _additionalVerticalStyle;

		public bool IsLegDown => _isLegDown;

		public float LegDownAdditionalVerticalOffset => _legDownAdditionalVerticalOffset;

		public int LegDownEndVerticalPlies => _legDownEndVerticalPlies;

		public float LegDownVerticalOffset => _legDownVerticalOffset;

		public float OverlapDistance => _overlapDistance;

		public float LegDownBCAdjustment => _legDownBCAdjustment;
	}
}
