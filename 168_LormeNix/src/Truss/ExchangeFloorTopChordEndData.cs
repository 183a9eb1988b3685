/*
 * Holds a serializable snapshot of an IFloorTopChordEndData source, with its own ISerializable
 * support. The copy constructor takes its values from the source. The design-method choice is the
 * one exception: the caller passes it in. The deserialization constructor and GetObjectData both
 * hand the field-by-field work to SerializationHelper. The block material is stored with its id so
 * that the getter can reload it. Several members return fixed values instead of source data.
 */
using System;
using System.Linq;
using LormeNix.ModeledTruss.Details;
using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Truss
{
    [Serializable]
    public class ExchangeFloorTopChordEndData : IFloorTopChordEndData, ISerializable
    {
        #region Fields

        private FloorTopChordEndDetailType _topChordEndDetail;
        private bool _includeBlock;
        private bool _hasEndVertical;
        private bool _firstPanelWithFortyFiveDegreeWeb;
        private bool _firstPanelHasWebbing;
        private AnalyticalDesignMethodEndChoice _analyticalDesignMethodEnd;
        private int _endVerticals;
        private bool _doubleWeb;
        private int _cutBottomChordByVerticals;
        private float _bottomChordHoldBack;
        [NonSerialized]
        private IMaterial _blockMaterial;
        private float _bearingGap;
        private bool _autoCalculateAdditionalTopChordLength;
        private bool _autoTrimAdditionalTC;
        private int _additionalTopChordPly;
        private float _additionalTopChordLength;
        private bool _addAdditionalTopChordEndVertical;
        private bool _addAdditionalTopChord;
        private bool _specifyBlockMaterial;
        private bool _cutLowerTCToVertical;
        /// <summary>
        /// This initializer, like the ones for _autoCalculateBlockCount and _numberOfBlocks, runs
        /// before the body of every constructor, including the deserialization one. Any field that
        /// SetFields does not assign keeps these values: true, true and 1.
        /// </summary>
        private bool _includeVertAtEndOfFirstWeb = true;
        private Guid _blockMaterialID = Guid.Empty;
        private bool _autoCalculateBlockCount = true;
        private int _numberOfBlocks = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// Every other field keeps its initializer or default value. This means no block material,
        /// zero or false for most values, and AnalyticalDesignMethodEnd at its enum default.
        /// </summary>
        public ExchangeFloorTopChordEndData()
        {
            _includeVertAtEndOfFirstWeb = true;
        }

        /// <summary>
        /// AnalyticalDesignMethodEnd is the one value not read from the source. It comes from the
        /// optional parameter instead, so callers that pass nothing get
        /// default(AnalyticalDesignMethodEndChoice).
        /// </summary>
        public ExchangeFloorTopChordEndData(
            IFloorTopChordEndData from,
            AnalyticalDesignMethodEndChoice analyticalDesignMethodEnd = default(AnalyticalDesignMethodEndChoice))
        {
            _analyticalDesignMethodEnd = analyticalDesignMethodEnd;
            _addAdditionalTopChord = from.AddAdditionalTopChord;
            _addAdditionalTopChordEndVertical = from.AddAdditionalTopChordEndVertical;
            _additionalTopChordLength = from.AdditionalTopChordLength;
            _additionalTopChordPly = from.AdditionalTopChordPly;
            _autoCalculateAdditionalTopChordLength = from.AutoCalculateAdditionalTopChordLength;
            _autoTrimAdditionalTC = from.AutoTrimAdditionalTC;
            _bearingGap = from.BearingGap;
            // Goes through the BlockMaterial setter, so _blockMaterialID is recorded. The getter
            // can therefore reload this material once it has been
            // lost in serialization.
            BlockMaterial = from.BlockMaterial;
            _bottomChordHoldBack = from.BottomChordHoldBack;
            _cutBottomChordByVerticals = from.CutBottomChordByVerticals;
            _doubleWeb = from.DoubleWeb;
            _includeVertAtEndOfFirstWeb = from.IncludeVertAtEndOfFirstWeb;
            _endVerticals = from.EndVerticals;
            _firstPanelHasWebbing = from.FirstPanelHasWebbing;
            _firstPanelWithFortyFiveDegreeWeb = from.FirstPanelWithFortyFiveDegreeWeb;
            _hasEndVertical = from.HasEndVertical;
            _includeBlock = from.IncludeBlock;
            _topChordEndDetail = from.TopChordEndDetail;
            _numberOfBlocks = from.NumberOfBlocks;
            _autoCalculateBlockCount = from.AutoCalculateBlockCount;
            _specifyBlockMaterial = from.SpecifyBlockMaterial;
            _cutLowerTCToVertical = from.CutLowerTCToVertical;
        }

        /// <summary>
        /// Called by the formatter because the class implements ISerializable.
        /// SerializationHelper.SetFields fills the fields from info. It must stay matched with
        /// GetFieldData in GetObjectData below, or stored values will not map back to their fields.
        /// </summary>
        public ExchangeFloorTopChordEndData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }
        #endregion

        #region IFloorTopChordEndData Members

        public bool CutLowerTCToVertical { get { return _cutLowerTCToVertical; } }

        public bool AddAdditionalTopChord { get { return _addAdditionalTopChord; } }

        public bool AddAdditionalTopChordEndVertical { get { return _addAdditionalTopChordEndVertical; } }

        public float AdditionalTopChordLength { get { return _additionalTopChordLength; } }

        public int AdditionalTopChordPly { get { return _additionalTopChordPly; } }

        public bool AutoCalculateAdditionalTopChordLength { get { return _autoCalculateAdditionalTopChordLength; } }

        public bool AutoTrimAdditionalTC { get { return _autoTrimAdditionalTC; } }

        public float BearingGap { get { return _bearingGap; } }

        public IMaterial BlockMaterial
        {
            get
            {
                // Reloads the material from _blockMaterialID only when the reference is null and
                // the id is not Guid.Empty. The result is then cached for later reads.
                if (null == _blockMaterial
                    && _blockMaterialID != Guid.Empty)
                {
                    _blockMaterial = MaterialDeserializeUtils.GetSerializedMaterial(_blockMaterial, _blockMaterialID, null, null, null);
                }

                return _blockMaterial;
            }
            private set
            {
                _blockMaterial = value;
                if (null != value)
                {
                     _blockMaterialID = value.Id;
                }
                else
                {
                    _blockMaterialID = Guid.Empty; 
                }
            }
        }

        public float BottomChordHoldBack {get { return _bottomChordHoldBack; }}
        
        public int CutBottomChordByVerticals { get { return _cutBottomChordByVerticals; } }
        
        public bool DoubleWeb { get { return _doubleWeb; } }
        
        public int EndVerticals { get { return _endVerticals; } }

        public bool FirstPanelHasWebbing { get { return _firstPanelHasWebbing; } }

        public bool FirstPanelWithFortyFiveDegreeWeb { get { return _firstPanelWithFortyFiveDegreeWeb; } }

        public bool HasEndVertical { get { return _hasEndVertical; } }
        
        public bool IncludeBlock { get { return _includeBlock; } }
        
        public FloorTopChordEndDetailType TopChordEndDetail { get { return _topChordEndDetail; } }

        public bool AutoCalculateBlockCount { get { return _autoCalculateBlockCount; } }

        public int NumberOfBlocks { get { return _numberOfBlocks; } }

        public bool SpecifyBlockMaterial { get { return _specifyBlockMaterial; } }

        /// <summary>
        /// This member and the five after it, the Pelmet values and BottomChordExtensionValue,
        /// return constants: false or zero. The constructor copies none of them from the source.
        /// </summary>
        public bool BottomChordExtensionRequired { get { return false; } }

        public float BottomChordExtensionValue { get { return 0; } }

        public float PelmetEndBottomChordOffset { get { return 0; } }

        public float PelmetEndBottomChordHoldBack { get { return 0; } }

        public int PelmetEndNumberOfFullVerticals { get { return 0; } }

        public float PelmetEndFullVerticalOffset { get { return 0; } }
        
        public bool IncludeVertAtEndOfFirstWeb { get { return _includeVertAtEndOfFirstWeb; } }

        public AnalyticalDesignMethodEndChoice AnalyticalDesignMethodEnd { get { return _analyticalDesignMethodEnd; } }
        
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes the fields through SerializationHelper.GetFieldData. This is the counterpart of
        /// the SetFields call in the deserialization constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
    }
}
