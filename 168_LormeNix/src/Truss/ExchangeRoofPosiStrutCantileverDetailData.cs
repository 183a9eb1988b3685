/*
 * Holds a fixed snapshot of the settings for a cantilevered bottom-chord end detail of a strut
 * roof truss, so the settings can be passed on or serialized apart from the object that produced
 * them. The constructor reads every value once from the source interface into readonly fields. The
 * properties only return those fields or constants, so later changes to the source are not seen
 * here. Ribbon notches are reported as one, the depth and short-vertical lists each hold a single
 * value, and no box-gutter settings are carried.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
    /// <summary>
    /// The serializable attribute makes the runtime serializer write the private fields below,
    /// because the properties hold no state of their own.
    /// </summary>
    [Serializable]
    public class ExchangeRoofPosiStrutCantileverDetailData : IRoofPosiStrutCantileverDetailData, IDetailTrussBottomChordEndData, ITrussDetailData
    {
        #region Constructors

        /// <summary>
        /// Reads each source property exactly once. from must not be null, because the first read
        /// on it would throw a NullReferenceException. Reference-typed values such as the material
        /// are kept as the same reference the source returned.
        /// </summary>
        public ExchangeRoofPosiStrutCantileverDetailData(IRoofPosiStrutCantileverDetailData from)
        {
            _endVerticalPlies = from.EndVerticalPlies;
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

        public MemberOrientationType VerticalMemberOrientation => _verticalMemberOrientation;

        public float EndVerticalSetback => _endVerticalSetback;

        public PosiStrutRoofBottomChordEndDetailTypes EndDetailType => _endDetailType;

        public float FireCutOffset => _fireCutOffset;

        /// <summary>
        /// Always one notch, whatever the source's ribbon settings are. TopRibbonDepths agrees with
        /// this by holding exactly one entry.
        /// </summary>
        public int NumberRibbonNotches => 1;

        public float TopRibbonDepth => _topRibbonDepth;

        /// <summary>
        /// Builds a new one-item list on every read, so callers can change it without affecting
        /// this object, but each access allocates.
        /// </summary>
        public IList<float> TopRibbonDepths => new List<float> { _topRibbonDepth };

        public float BottomRibbonDepth => _bottomRibbonDepth;

        public int EndVerticals => _endVerticals;

        public float EndVerticalsGap => _endVerticalsGap;

        /// <summary>
        /// Wraps the value the same way TopRibbonDepths does. For example, ShortEndVerticals of 2
        /// gives a fresh list [2] on each read.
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
        /// This detail carries no box-gutter data, so callers always get null and must handle it.
        /// </summary>
        public IBoxGutterProperties BoxGutterProperties => null;

        #endregion Properties


        #region Fields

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
