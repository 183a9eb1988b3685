/*
 * Takes a fixed, serializable snapshot of the settings for an intermediate top-chord bearing in a
 * strut roof truss: bearing gaps, end-vertical plies on each side, and block and additional
 * top-chord options. The constructor reads each value once from the source interface, and the
 * properties return the stored fields. Most members from IDetailTrussTopChordIntermediateData are
 * implemented explicitly, so they can only be read through that interface.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
    [Serializable]
    public class ExchangeRoofPosiStrutTopChordBearingIntermediateData : IRoofPosiStrutTopChordBearingIntermediateData, IDetailTrussTopChordIntermediateData, ITrussDetailData
    {
        #region Constructors

        /// <summary>
        /// from must not be null, because its first property read would throw. Every value,
        /// including the material reference, is captured at construction and never reassigned.
        /// </summary>
        public ExchangeRoofPosiStrutTopChordBearingIntermediateData(IRoofPosiStrutTopChordBearingIntermediateData from)
        {
            _bearingGapDistance = from.BearingGapDistance;
            _continuousBottomChord = from.ContinuousBottomChord;
            _leftEndVerticalPlies = from.LeftEndVerticalPlies;
            _rightEndVerticalPlies = from.RightEndVerticalPlies;
            _includeBlock = from.IncludeBlock;
            _addAdditionalTopChord = from.AddAdditionalTopChord;
            _additionalTopChordPly = from.AdditionalTopChordPly;
            _verticalsLeftOfSupport = from.VerticalsLeftOfSupport;
            _verticalsRightOfSupport = from.VerticalsRightOfSupport;
            _bearingGap = from.BearingGap;
            _cutInField = from.CutInField;
            // The block material reference is stored directly in a readonly field. No Guid is kept
            // beside it for reloading, unlike the end-bearing data class.
            _blockMaterial = from.BlockMaterial;
            _specifyBlockMaterial = from.SpecifyBlockMaterial;
        }
        #endregion Constructors


        #region Properties

        public float BearingGapDistance => _bearingGapDistance;

        public bool ContinuousBottomChord => _continuousBottomChord;

        public int LeftEndVerticalPlies => _leftEndVerticalPlies;
        public int RightEndVerticalPlies => _rightEndVerticalPlies;

        public bool IncludeBlock => _includeBlock;

        /// <summary>
        /// These eight members are explicit implementations. Code holding this class must cast it
        /// to IDetailTrussTopChordIntermediateData to read them.
        /// </summary>
        bool IDetailTrussTopChordIntermediateData.AddAdditionalTopChord => _addAdditionalTopChord;

        int IDetailTrussTopChordIntermediateData.AdditionalTopChordPly => _additionalTopChordPly;

        int IDetailTrussTopChordIntermediateData.VerticalsLeftOfSupport => _verticalsLeftOfSupport;

        int IDetailTrussTopChordIntermediateData.VerticalsRightOfSupport => _verticalsRightOfSupport;

        float IDetailTrussTopChordIntermediateData.BearingGap => _bearingGap;

        bool IDetailTrussTopChordIntermediateData.CutInField => _cutInField;
        IMaterial IDetailTrussTopChordIntermediateData.BlockMaterial => _blockMaterial;

        bool IDetailTrussTopChordIntermediateData.SpecifyBlockMaterial => _specifyBlockMaterial;
        #endregion Properties


        #region Fields

        private readonly float _bearingGapDistance;
        private readonly bool _continuousBottomChord;
        private readonly int _leftEndVerticalPlies;
        private readonly int _rightEndVerticalPlies;
        private readonly bool _includeBlock;
        private readonly bool _addAdditionalTopChord;
        private readonly int _additionalTopChordPly;
        private readonly int _verticalsLeftOfSupport;
        private readonly int _verticalsRightOfSupport;
        private readonly float _bearingGap;
        private readonly bool _cutInField;
        private readonly IMaterial _blockMaterial;

        private readonly bool _specifyBlockMaterial;
        #endregion Fields
    }
}
