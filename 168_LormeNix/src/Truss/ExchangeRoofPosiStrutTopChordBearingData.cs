/*
 * Captures the settings of a top-chord bearing end detail for a strut roof truss into a
 * serializable object that does not depend on its source afterwards. Most values are read once in
 * the constructor into readonly fields and returned unchanged. The block material is the
 * exception: it is kept as a non-serialized reference plus a serialized Guid. The getter rebuilds
 * the reference from that Guid through MaterialDeserializeUtils when it is missing, for example
 * after deserialization. A few members return fixed answers instead of source values.
 */
using System;
using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Details;
using LormeNix.Utilities;

namespace LormeNix.Truss
{
    [Serializable]
    public class ExchangeRoofPosiStrutTopChordBearingData : IRoofPosiStrutTopChordBearingData, IDetailTrussTopChordEndData, ITrussDetailData
    {
        #region Constructors

        /// <summary>
        /// Reads the source in one pass, and from must not be null. The field initializer for
        /// _blockMaterialID has already run before this body, and the BlockMaterial assignment then
        /// replaces it.
        /// </summary>
        public ExchangeRoofPosiStrutTopChordBearingData(IRoofPosiStrutTopChordBearingData from)
        {
            _ledgerPlacement = from.LedgerPlacement;
            _ledgerOffsetDistance = from.LedgerOffsetDistance;
            _gapDistance = from.GapDistance;
            _endVerticalPlies = from.EndVerticalPlies;
            _verticalMemberOrientation = from.VerticalMemberOrientation;
            _includeBlock = from.IncludeBlock;
            _hasEndVertical = from.HasEndVertical;
            _endDetailType = from.EndDetailType;
            _fireCutOffset = from.FireCutOffset;
            _bearingGap = from.BearingGap;
            _analyticalDesignMethodEnd = from.AnalyticalDesignMethodEnd;
            _firstPanelWithFortyFiveDegreeWeb = from.FirstPanelWithFortyFiveDegreeWeb;
            _firstPanelHasWebbing = from.FirstPanelHasWebbing;
            _endVerticals = from.EndVerticals;
            _doubleWeb = from.DoubleWeb;
            _cutBottomChordByVerticals = from.CutBottomChordByVerticals;
            _bottomChordHoldBack = from.BottomChordHoldBack;
            // Assigns through the private setter rather than the field so the reference and its
            // Guid stay in step. Writing _blockMaterial directly would leave the ID empty, and the
            // material would come back as null after a serialize-and-load round trip.
            BlockMaterial = from.BlockMaterial;

            _addAdditionalTopChord = from.AddAdditionalTopChord;
            _additionalTopChordPly = from.AdditionalTopChordPly;
            _autoCalculateAdditionalTopChordLength = from.AutoCalculateAdditionalTopChordLength;
            _additionalTopChordLength = from.AdditionalTopChordLength;
            _addAdditionalTopChordEndVertical = from.AddAdditionalTopChordEndVertical;

            _autoCalculateBlockCount = from.AutoCalculateBlockCount;
            _numberOfBlocks = from.NumberOfBlocks;
            _specifyBlockMaterial = from.SpecifyBlockMaterial;
            _bottomChordExtensionRequired = from.BottomChordExtensionRequired;
            _bottomChordExtensionValue = from.BottomChordExtensionValue;
            _pelmetEndBottomChordOffset = from.PelmetEndBottomChordOffset;
            _pelmetEndBottomChordHoldBack = from.PelmetEndBottomChordHoldBack;
            _pelmetEndNumberOfFullVerticals = from.PelmetEndNumberOfFullVerticals;
            _pelmetEndFullVerticalOffset = from.PelmetEndFullVerticalOffset;
            _cutLowerTCToVertical = from.CutLowerTCToVertical;
        }
        #endregion Constructors


        #region Properties

        public int EndVerticalPlies => _endVerticalPlies;

        public float GapDistance => _gapDistance;

        public float LedgerOffsetDistance => _ledgerOffsetDistance;

        public bool LedgerPlacement => _ledgerPlacement;

        public MemberOrientationType VerticalMemberOrientation => _verticalMemberOrientation;

        public bool IncludeBlock => _includeBlock;

        /// <summary>
        /// This is an explicit implementation, so EndDetailType can only be read through
        /// IRoofPosiStrutTopChordBearingData. Reading it from a variable typed as this class does
        /// not compile.
        /// </summary>
        PosiStrutTopChordEndDetailType IRoofPosiStrutTopChordBearingData.EndDetailType => _endDetailType;

        public float FireCutOffset => _fireCutOffset;

        public float BearingGap => _bearingGap;

        public AnalyticalDesignMethodEndChoice AnalyticalDesignMethodEnd => _analyticalDesignMethodEnd;

        public IMaterial BlockMaterial
        {
            get
            {
                // A null reference with a non-empty ID means serialization dropped the material.
                // For example, the setter stored a material and its Id, and after loading
                // _blockMaterial is null while the Id remains. The first get then asks the helper
                // and caches its result. If the helper returns null, the test passes again on the
                // next get and the lookup is retried. With no material given, the ID is Guid.Empty
                // and null is returned without a lookup.
                if (_blockMaterial == null && _blockMaterialID != Guid.Empty)
                    _blockMaterial = MaterialDeserializeUtils.GetSerializedMaterial(_blockMaterial, _blockMaterialID);

                return _blockMaterial;
            }
            // The setter is private, so only the constructor sets it. Passing null stores
            // Guid.Empty as the ID, which tells the getter not to attempt a reload.
            private set
            {
                _blockMaterial = value;
                _blockMaterialID = (value != null) ? value.Id : Guid.Empty;
            }
        }

        public int EndVerticals => _endVerticals;

        public bool DoubleWeb => _doubleWeb;

        public bool FirstPanelWithFortyFiveDegreeWeb => _firstPanelWithFortyFiveDegreeWeb;

        public bool FirstPanelHasWebbing => _firstPanelHasWebbing;

        public bool AddAdditionalTopChord => _addAdditionalTopChord;

        public int AdditionalTopChordPly => _additionalTopChordPly;

        public bool AutoCalculateAdditionalTopChordLength => _autoCalculateAdditionalTopChordLength;

        /// <summary>
        /// Always false for this detail, because the constructor takes no such value from the
        /// source.
        /// </summary>
        public bool AutoTrimAdditionalTC => false;

        public float AdditionalTopChordLength => _additionalTopChordLength;

        public bool AddAdditionalTopChordEndVertical => _addAdditionalTopChordEndVertical;

        public bool HasEndVertical => _hasEndVertical;

        public bool AutoCalculateBlockCount => _autoCalculateBlockCount;

        public int NumberOfBlocks => _numberOfBlocks;

        public bool SpecifyBlockMaterial => _specifyBlockMaterial;
        public bool BottomChordExtensionRequired => _bottomChordExtensionRequired;
        public float BottomChordExtensionValue => _bottomChordExtensionValue;

        public float BottomChordHoldBack => _bottomChordHoldBack;

        public int CutBottomChordByVerticals => _cutBottomChordByVerticals;

        public float PelmetEndBottomChordOffset => _pelmetEndBottomChordOffset;

        public float PelmetEndBottomChordHoldBack => _pelmetEndBottomChordHoldBack;

        public int PelmetEndNumberOfFullVerticals => _pelmetEndNumberOfFullVerticals;

        public float PelmetEndFullVerticalOffset => _pelmetEndFullVerticalOffset;

        /// <summary>
        /// Always false, whatever the source reports, because the constructor never reads this
        /// setting.
        /// </summary>
        public bool IncludeVertAtEndOfFirstWeb => false;

        public bool CutLowerTCToVertical => _cutLowerTCToVertical;


        #endregion Properties


        #region Fields

        private readonly bool _ledgerPlacement;
        private readonly float _ledgerOffsetDistance;
        private readonly float _gapDistance;
        private readonly int _endVerticalPlies;
        private readonly MemberOrientationType _verticalMemberOrientation;
        private readonly bool _includeBlock;
        private readonly bool _hasEndVertical;
        private readonly PosiStrutTopChordEndDetailType _endDetailType;
        private readonly float _fireCutOffset;
        private readonly AnalyticalDesignMethodEndChoice _analyticalDesignMethodEnd;
        private readonly float _bearingGap;
        private readonly bool _firstPanelWithFortyFiveDegreeWeb;
        private readonly bool _firstPanelHasWebbing;
        private readonly int _endVerticals;
        private readonly bool _doubleWeb;
        private readonly int _cutBottomChordByVerticals;
        private readonly float _bottomChordHoldBack;

        /// <summary>
        /// Excluded from serialization. _blockMaterialID is what survives, and the BlockMaterial
        /// getter uses it to restore this reference on first access.
        /// </summary>
        [NonSerialized]
        private IMaterial _blockMaterial;
        private readonly bool _addAdditionalTopChord;
        private readonly int _additionalTopChordPly;
        private readonly bool _autoCalculateAdditionalTopChordLength;
        private readonly float _additionalTopChordLength;
        private readonly bool _addAdditionalTopChordEndVertical;
        private readonly bool _autoCalculateBlockCount;
        private readonly int _numberOfBlocks;
        private readonly bool _specifyBlockMaterial;
        private readonly bool _bottomChordExtensionRequired;
        private readonly float _bottomChordExtensionValue;

        private readonly float _pelmetEndBottomChordOffset;
        private readonly float _pelmetEndBottomChordHoldBack;
        private readonly int _pelmetEndNumberOfFullVerticals;
        private readonly float _pelmetEndFullVerticalOffset;
        private readonly bool _cutLowerTCToVertical;

        /// <summary>
        /// Serialized key for the block material, where Guid.Empty means no material. It is kept in
        /// step with _blockMaterial only by the BlockMaterial setter.
        /// </summary>
        private Guid _blockMaterialID = Guid.Empty;
        #endregion Fields
    }
}
