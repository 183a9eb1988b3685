/*
 * Takes a serializable snapshot of a PosiStrut bottom-chord bearing. The constructor copies all 22
 * fields from the source. Several interface members are derived rather than copied.
 * NumberRibbonNotches is always 1. TopRibbonDepths and ShortEndVerticalCounts each wrap a single
 * stored value in a new one-element list. BoxGutterProperties is always null. For example, a
 * source with TopRibbonDepth 1.5 gives NumberRibbonNotches 1 and TopRibbonDepths {1.5}, even if
 * the source's own list held more depths.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
	[Serializable]
	public class ExchangeRoofPosiStrutBottomChordBearingData : IRoofPosiStrutBottomChordBearingData
	{
		private float _legDownVerticalOffset;
		private bool _legDown;
		private bool _hasTopRibbon;
		private bool _hasBottomRibbon;
		private int _endVerticalPlies;
		private int _additionalEndVerticalPlies;
		private MemberOrientationType _verticalMemberOrientation;
		private float _endVerticalSetback;
		private PosiStrutRoofBottomChordEndDetailTypes _endDetailType;
		private float _fireCutOffset;
		private float _topRibbonDepth;
		private float _bottomRibbonDepth;
		private int _endVerticals;
		private float _endVerticalsGap;
		private int _shortEndVerticals;
		/// <summary>
		/// Holds the material object itself, with no Guid field beside it.
		/// </summary>
		private IMaterial _shortEndVerticalsMaterial;
		private int _cutTopChordByVerticals;
		private int _cutBottomChordByVerticals;
		private float _trussExtension;
		private bool _hasRibbon;
		private bool _hasEndVerticalOffsets;
		private bool _extendVertical;

		public ExchangeRoofPosiStrutBottomChordBearingData(IRoofPosiStrutBottomChordBearingData from)
		{
			_additionalEndVerticalPlies = from.AdditionalEndVerticalPlies;
			_endVerticalPlies = from.EndVerticalPlies;
			_hasBottomRibbon = from.HasBottomRibbon;
			_hasTopRibbon = from.HasTopRibbon;
			_legDown = from.LegDown;
			_legDownVerticalOffset = from.LegDownVerticalOffset;
			_verticalMemberOrientation = from.VerticalMemberOrientation;
			_endVerticalSetback = from.EndVerticalSetback;
			_endDetailType = from.EndDetailType;
			_fireCutOffset = from.FireCutOffset;
			_topRibbonDepth = from.TopRibbonDepth;
			_bottomRibbonDepth = from.BottomRibbonDepth;
			_endVerticals = from.EndVerticals;
			_endVerticalsGap = from.EndVerticalsGap;
			_shortEndVerticals = from.ShortEndVerticals;
			_shortEndVerticalsMaterial = from.ShortEndVerticalsMaterial;
			_cutTopChordByVerticals = from.CutTopChordByVerticals;
			_cutBottomChordByVerticals = from.CutBottomChordByVerticals;
			_trussExtension = from.TrussExtension;
			_hasRibbon = from.HasRibbon;
			_hasEndVerticalOffsets = from.HasEndVerticalOffsets;
			_extendVertical = from.ExtendVertical;
		}

		public int AdditionalEndVerticalPlies => _additionalEndVerticalPlies;

		public int EndVerticalPlies => _endVerticalPlies;

		public bool HasBottomRibbon => _hasBottomRibbon;

		public bool HasTopRibbon => _hasTopRibbon;

		public bool LegDown => _legDown;

		public float LegDownVerticalOffset => _legDownVerticalOffset;

		public MemberOrientationType VerticalMemberOrientation => _verticalMemberOrientation;

		public float EndVerticalSetback => _endVerticalSetback;

		public PosiStrutRoofBottomChordEndDetailTypes EndDetailType => _endDetailType;

		public float FireCutOffset => _fireCutOffset;

		/// <summary>
		/// A fixed 1 that matches the single-entry TopRibbonDepths list below.
		/// </summary>
		public int NumberRibbonNotches => 1;

		/// <summary>
		/// Builds a new list on every get, so each call returns a separate list, and adding to or
		/// editing it does not change _topRibbonDepth.
		/// </summary>
		public IList<float> TopRibbonDepths => new List<float> { _topRibbonDepth };

		public float TopRibbonDepth => _topRibbonDepth;

		public float BottomRibbonDepth => _bottomRibbonDepth;

		public int EndVerticals => _endVerticals;

		public float EndVerticalsGap => _endVerticalsGap;

		/// <summary>
		/// Also builds a fresh one-element list on each get, from the single ShortEndVerticals
		/// count.
		/// </summary>
		public IList<int> ShortEndVerticalCounts => new List<int> { _shortEndVerticals };

		public int ShortEndVerticals => _shortEndVerticals;

		public IMaterial ShortEndVerticalsMaterial => _shortEndVerticalsMaterial;

		public int CutTopChordByVerticals => _cutTopChordByVerticals;

		public int CutBottomChordByVerticals => _cutBottomChordByVerticals;

		public float TrussExtension => _trussExtension;

		public bool HasRibbon => _hasRibbon;

		public bool HasEndVerticalOffsets => _hasEndVerticalOffsets;

		public bool ExtendVertical => _extendVertical;
		/// <summary>
		/// Not copied from the source; it is always null on this copy.
		/// </summary>
		public IBoxGutterProperties BoxGutterProperties => null;
	}
}
