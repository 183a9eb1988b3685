/*
 * Freezes the settings of a flush bottom-chord end detail for a strut roof truss into an
 * immutable, serializable object. It carries the same end-vertical, ribbon and chord-cut values as
 * the cantilever variant, plus a ledger placement flag, a ledger offset and a gap distance. The
 * constructor pulls every value from the source interface in one pass. After that, the properties
 * only return stored fields or fixed answers, and nothing here changes after construction.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
    /// <summary>
    /// Being serializable lets the whole snapshot, including the ledger values, be written out
    /// through its private fields.
    /// </summary>
    [Serializable]
    public class ExchangeRoofPosiStrutFlushDetailData : IRoofPosiStrutFlushDetailData, IDetailTrussBottomChordEndData, ITrussDetailData
    {
        #region Constructors

        /// <summary>
        /// from must not be null, because reading its first property would throw. Each value is
        /// read once, so the snapshot reflects the source only at the moment of construction.
        /// </summary>
        public ExchangeRoofPosiStrutFlushDetailData(IRoofPosiStrutFlushDetailData from)
        {
            _endVerticalPlies = from.EndVerticalPlies;
            _gapDistance = from.GapDistance;
            _ledgerOffsetDistance = from.LedgerOffsetDistance;
            _ledgerPlacement = from.LedgerPlacement;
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
            _hasTopRibbon = from.HasTopRibbon;
            _hasBottomRibbon = from.HasBottomRibbon;
            _hasRibbon = from.HasRibbon;
            _hasEndVerticalOffsets = from.HasEndVerticalOffsets;
        }
        #endregion Constructors


        #region Properties

        public int EndVerticalPlies => _endVerticalPlies;

        public float GapDistance => _gapDistance;

        public float LedgerOffsetDistance => _ledgerOffsetDistance;

        public bool LedgerPlacement => _ledgerPlacement;

        public MemberOrientationType VerticalMemberOrientation => _verticalMemberOrientation;

        public float EndVerticalSetback => _endVerticalSetback;

        public PosiStrutRoofBottomChordEndDetailTypes EndDetailType => _endDetailType;

        public float FireCutOffset => _fireCutOffset;

        /// <summary>
        /// Fixed at one notch regardless of the source. This keeps it consistent with the
        /// single-entry TopRibbonDepths list.
        /// </summary>
        public int NumberRibbonNotches => 1;

        /// <summary>
        /// Returns a new list holding only _topRibbonDepth on each call. Editing the returned list
        /// never changes TopRibbonDepth.
        /// </summary>
        public IList<float> TopRibbonDepths => new List<float> { _topRibbonDepth };

        public float TopRibbonDepth => _topRibbonDepth;

        public float BottomRibbonDepth => _bottomRibbonDepth;

        public int EndVerticals => _endVerticals;

        public float EndVerticalsGap => _endVerticalsGap;

        /// <summary>
        /// The single stored count is wrapped in a new list per read. For example,
        /// ShortEndVerticals of 3 yields [3], and changes to that list are not kept.
        /// </summary>
        public IList<int> ShortEndVerticalCounts => new List<int> { _shortEndVerticals };

        public int ShortEndVerticals => _shortEndVerticals;

        public IMaterial ShortEndVerticalsMaterial => _shortEndVerticalsMaterial;

        public int CutTopChordByVerticals => _cutTopChordByVerticals;

        public int CutBottomChordByVerticals => _cutBottomChordByVerticals;

        public float TrussExtension => _trussExtension;

        public bool HasTopRibbon => _hasTopRibbon;

        public bool HasBottomRibbon => _hasBottomRibbon;

        public bool HasRibbon => _hasRibbon;

        public bool HasEndVerticalOffsets => _hasEndVerticalOffsets;

        /// <summary>
        /// No box-gutter data exists for this detail, so this is always null and callers must check
        /// for it.
        /// </summary>
        public IBoxGutterProperties BoxGutterProperties => null;

        #endregion Properties


        #region Fields

        /// <summary>
        /// These fields are declared in a different order than the constructor assigns them. Each
        /// one is filled from a distinct source property, so the order does not change the result.
        /// </summary>
        private readonly bool _ledgerPlacement;
        private readonly float _ledgerOffsetDistance;
        private readonly float _gapDistance;
        private readonly int _endVerticalPlies;
        private readonly MemberOrientationType _verticalMemberOrientation;
        private readonly float _endVerticalSetback;
        private readonly PosiStrutRoofBottomChordEndDetailTypes _endDetailType;
        private readonly float _fireCutOffset;

        private readonly float _topRibbonDepth;
        private readonly float _bottomRibbonDepth;
        private readonly int _endVerticals;
        private readonly float _endVerticalsGap;
        private readonly int _shortEndVerticals;
        private readonly IMaterial _shortEndVerticalsMaterial;
        private readonly int _cutTopChordByVerticals;
        private readonly int _cutBottomChordByVerticals;
        private readonly float _trussExtension;
        private readonly bool _hasTopRibbon;
        private readonly bool _hasBottomRibbon;
        private readonly bool _hasRibbon;
        private readonly bool _hasEndVerticalOffsets;

        #endregion Fields
    }
}
