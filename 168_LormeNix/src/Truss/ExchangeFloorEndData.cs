/*
 * Takes a snapshot of an IFloorEndData source so that the values can be serialized and read back
 * later without the source. The constructor copies each value once into private fields. Every
 * interface member then returns the stored field, and no member can change it afterwards. The two
 * material references are not serialized. Their Guid ids are kept instead, and the
 * ShortEndVerticalsMaterial and TrimmableEndMaterial getters reload each material from its id on
 * first use after deserialization. The two lists are copied rather than shared, so later edits to
 * the source do not reach this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ModeledTruss.Details;
using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;

namespace LormeNix.Truss
{
    [Serializable]
    public class ExchangeFloorEndData : IFloorEndData
    {
        #region Fields

        private float _trussExtension;
        private FloorEndTrimmableMaterialType _trimmableType;
        /// <summary>
        /// Serialization skips this reference. Only _trimmableEndMaterialID survives a round trip,
        /// so the TrimmableEndMaterial getter must rebuild the object from that id.
        /// </summary>
        [NonSerialized]
        private IMaterial _trimmableEndMaterial;
        private float _trimmableEndLength;
        private float _topRibbonDepth;
        /// <summary>
        /// Holds a list of depths alongside the single _topRibbonDepth value. It stays null when
        /// the source's TopRibbonDepths was null.
        /// </summary>
        private List<float> _topRibbonDepths;
        private float _topChordExtension;
        private bool _squareCutTopChordOfFirecut;
        /// <summary>
        /// Serialization skips this reference, the same as _trimmableEndMaterial.
        /// _shortEndVerticalsMaterialID carries the material across instead.
        /// </summary>
        [NonSerialized]
        private IMaterial _shortEndVerticalsMaterial;
        private int _shortEndVerticals;
        private List<int> _shortEndVerticalCounts;
        private float _posiWebOverlap;
        private bool _hasTopRibbon;
        private bool _hasRibbon;
        private bool _hasEndVerticalOffsets;
        private bool _hasBottomRibbon;
        private ExchangeFloorCantileverEndData _floorCantileverEndData;
        private float _fireCutOffset;
        private float _endVerticalsGap;
        private int _endVerticals;
        private float _endVerticalSetback;
        private FloorEndDetailType _endDetail;
        private int _cutTopChordByVerticals;
        private int _cutBottomChordByVerticals;
        private float _bottomRibbonDepth;
        private float _additionalBottomChordLength;
        private bool _addVerticalToFirecut;
        private bool _addAdditionalBottomChord;
        private float _rafterHeelHeight;
        private bool _useSlopeMethod;
        private float _rafterSlope;
        private float _rafterTCExtension;
        private int _websToBearing;
        private int _rafterShortEndBlocks;
        private float _rafterDoubleBCLength;
        private float _rafterHoldback;
        private float _distanceToFirstVertical;
        private bool _plateExtendPastRafter;
        private int _interiorVerticals;
        private bool _fireWallHanger;
        private float _fireWallInstallGap;
        private bool _installGapRequiresSpanReduction;
        private int _numberRibbonNotches;
        private float _bottomChordHoldback;
        private float _shortBottomChordLength;
        private int _shortBottomChords;
        /// <summary>
        /// Guid.Empty stands for no material, and both getters skip the reload for it. A null
        /// material therefore reads back as null after deserialization.
        /// </summary>
        private Guid _trimmableEndMaterialID = Guid.Empty;
        private Guid _shortEndVerticalsMaterialID = Guid.Empty;

        #endregion

        #region Construction

        /// <summary>
        /// Copies every value from the source once, so later changes to the source are not seen
        /// here. A null from throws NullReferenceException, because the first statement already
        /// reads a property of it.
        /// </summary>
        public ExchangeFloorEndData(IFloorEndData from)
        {
            _addAdditionalBottomChord = from.AddAdditionalBottomChord;
            _addVerticalToFirecut = from.AddVerticalToFirecut;
            _additionalBottomChordLength = from.AdditionalBottomChordLength;
            _bottomChordHoldback = from.BottomChordHoldback;
            _bottomRibbonDepth = from.BottomRibbonDepth;
            _cutBottomChordByVerticals = from.CutBottomChordByVerticals;
            _cutTopChordByVerticals = from.CutTopChordByVerticals;
            _endDetail = from.EndDetail;
            _endVerticalSetback = from.EndVerticalSetback;
            _endVerticals = from.EndVerticals;
            _endVerticalsGap = from.EndVerticalsGap;
            _fireCutOffset = from.FireCutOffset;
            _floorCantileverEndData = new ExchangeFloorCantileverEndData();
            _hasBottomRibbon = from.HasBottomRibbon;
            _hasEndVerticalOffsets = from.HasEndVerticalOffsets;
            _hasRibbon = from.HasRibbon;
            _hasTopRibbon = from.HasTopRibbon;
            _numberRibbonNotches = from.NumberRibbonNotches;
            _posiWebOverlap = from.PosiWebOverlap;
            _shortBottomChordLength = from.ShortBottomChordLength;
            _shortBottomChords = from.ShortBottomChords;
            _shortEndVerticals = from.ShortEndVerticals;
            // A null source list stays null here rather than becoming empty. A non-null list is
            // copied into a new List<int>, so later Add or Remove calls on the source do not reach
            // it.
            if (null != from.ShortEndVerticalCounts)
            {
                _shortEndVerticalCounts = new List<int>(from.ShortEndVerticalCounts);
            }
            // Assigned through the private setter rather than the field, so that
            // _shortEndVerticalsMaterialID is recorded for the reload after deserialization.
            ShortEndVerticalsMaterial = from.ShortEndVerticalsMaterial;
            _squareCutTopChordOfFirecut = from.SquareCutTopChordOfFirecut;
            _topChordExtension = from.TopChordExtension;
            _topRibbonDepth = from.TopRibbonDepth;
            // Follows the same null rule as ShortEndVerticalCounts: a null list is kept as null,
            // and a non-null list is copied into a new List<float>.
            if (null != from.TopRibbonDepths)
            {
                _topRibbonDepths = new List<float>(from.TopRibbonDepths);
            }
            _trimmableEndLength = from.TrimmableEndLength;
            // Goes through the setter for the same reason as ShortEndVerticalsMaterial: it records
            // _trimmableEndMaterialID.
            TrimmableEndMaterial = from.TrimmableEndMaterial;
            _trimmableType = from.TrimmableType;
            _trussExtension = from.TrussExtension;

            // Floor by Slope
            _rafterHeelHeight = from.RafterHeelHeight;
            _useSlopeMethod = from.UseSlopeMethod;
            _rafterSlope = from.RafterSlope;
            _rafterTCExtension = from.RafterTCExtension;
            _websToBearing = from.WebsToBearing;
            _rafterShortEndBlocks = from.RafterShortEndBlocks;
            _rafterDoubleBCLength = from.RafterDoubleBCLength;
            _rafterHoldback = from.RafterHoldback;
            _distanceToFirstVertical = from.DistanceToFirstVertical;
            _plateExtendPastRafter = from.PlateExtendPastRafter;
            _interiorVerticals = from.InteriorVerticals;

            _fireWallHanger = from.FireWallHanger;
            
            // The source property FireWallHangerInstallGap is stored in _fireWallInstallGap. The
            // getter with the same name returns it.
            _fireWallInstallGap = from.FireWallHangerInstallGap;
            _installGapRequiresSpanReduction = from.InstallGapRequiresSpanReduction;
        }

        #endregion

        #region IFloorEndData Members

        public bool AddAdditionalBottomChord { get { return _addAdditionalBottomChord; } }

        public bool AddVerticalToFirecut { get { return _addVerticalToFirecut; } }

        public float AdditionalBottomChordLength { get { return _additionalBottomChordLength; } }

        public float BottomRibbonDepth { get { return _bottomRibbonDepth; } }

        public int CutBottomChordByVerticals { get { return _cutBottomChordByVerticals; } }

        public int CutTopChordByVerticals { get { return _cutTopChordByVerticals; } }
        
        public FloorEndDetailType EndDetail { get { return _endDetail; } }

        public float EndVerticalSetback { get { return _endVerticalSetback; } }

        public int EndVerticals { get { return _endVerticals; } }

        public float EndVerticalsGap { get { return _endVerticalsGap; } }

        public float FireCutOffset { get { return _fireCutOffset; } }

        public IFloorCantileverEndData FloorCantileverEndData { get { return _floorCantileverEndData; } }

        public bool HasBottomRibbon { get { return _hasBottomRibbon; } }

        public bool HasEndVerticalOffsets { get { return _hasEndVerticalOffsets; } }

        public bool HasRibbon { get { return _hasRibbon; } }

        public bool HasTopRibbon { get { return _hasTopRibbon; } }

        public int NumberRibbonNotches { get { return _numberRibbonNotches; } }

        public float PosiWebOverlap { get { return _posiWebOverlap; } }

        public float BottomChordHoldback { get { return _bottomChordHoldback; } }

        public float ShortBottomChordLength { get { return _shortBottomChordLength; } }

        public int ShortBottomChords { get { return _shortBottomChords; } }

        /// <summary>
        /// Returns the list made in the constructor, not a fresh copy. It is null when the source
        /// had no list, so callers must check for null.
        /// </summary>
        public IList<int> ShortEndVerticalCounts { get { return _shortEndVerticalCounts; } }

        public int ShortEndVerticals { get { return _shortEndVerticals; } }

        public IMaterial ShortEndVerticalsMaterial
        {
            get
            {
                // Example: a material with id G was set, and the object then went through
                // serialization. The field is now null while the id is G, so this call passes
                // (null, G, null, null, null) and caches the result. Later reads skip the call. If
                // the lookup returns null, every read tries again because the field stays null.
                if (null == _shortEndVerticalsMaterial
                    && _shortEndVerticalsMaterialID != Guid.Empty)
                {
                    _shortEndVerticalsMaterial = 
                        MaterialDeserializeUtils.GetSerializedMaterial(
                            _shortEndVerticalsMaterial,
                            _shortEndVerticalsMaterialID,
                            null,
                            null,
                            null);
                }

                return _shortEndVerticalsMaterial;
            }
            // Keeps the reference and its id in step. A null value resets the id to Guid.Empty, so
            // the getter will not try to reload anything.
            private set
            {
                _shortEndVerticalsMaterial = value;
                if (null != value)
                {
                     _shortEndVerticalsMaterialID = value.Id;
                }
                else
                {
                    _shortEndVerticalsMaterialID = Guid.Empty; 
                }
            }
        }

        public bool SquareCutTopChordOfFirecut { get { return _squareCutTopChordOfFirecut; } }

        public float TopChordExtension { get { return _topChordExtension; } }
        
        public float TopRibbonDepth { get { return _topRibbonDepth; } }

        public IList<float> TopRibbonDepths { get { return _topRibbonDepths; } }

        public float TrimmableEndLength { get { return _trimmableEndLength; } }
        
        public IMaterial TrimmableEndMaterial
        {
            get
            {
                // Uses the same lazy reload as ShortEndVerticalsMaterial, keyed by
                // _trimmableEndMaterialID. The loaded material is cached in the field.
                if (null == _trimmableEndMaterial
                    && _trimmableEndMaterialID != Guid.Empty)
                {
                    _trimmableEndMaterial = 
                        MaterialDeserializeUtils.GetSerializedMaterial(
                            _trimmableEndMaterial,
                            _trimmableEndMaterialID,
                            null,
                            null,
                            null);
                }

                return _trimmableEndMaterial;
            }
            // Writing a null value clears _trimmableEndMaterialID to Guid.Empty, so a deserialized
            // copy reports no material.
            private set
            {
                _trimmableEndMaterial = value;
                if (null != value)
                {
                    _trimmableEndMaterialID = value.Id;
                }
                else
                {
                    _trimmableEndMaterialID = Guid.Empty;
                }
            }
        }

        public FloorEndTrimmableMaterialType TrimmableType { get { return _trimmableType; } }

        public float TrussExtension { get { return _trussExtension; } }

        #endregion

        #region IRafterCutEndData Members

        /// <summary>
        /// These rafter values were copied in the constructor's slope group. They are returned as
        /// stored, with no conversion.
        /// </summary>
        public float RafterHeelHeight { get { return _rafterHeelHeight; } }

        public bool UseSlopeMethod { get { return _useSlopeMethod; } }

        public float RafterSlope { get { return _rafterSlope; } }

        public float RafterTCExtension { get { return _rafterTCExtension; } }

        public int WebsToBearing { get { return _websToBearing; } }

        public int RafterShortEndBlocks { get { return _rafterShortEndBlocks; } }

        public float RafterDoubleBCLength { get { return _rafterDoubleBCLength; } }
        
        public float RafterHoldback { get { return _rafterHoldback; } }

        public float DistanceToFirstVertical { get { return _distanceToFirstVertical; } }

        public bool PlateExtendPastRafter { get { return _plateExtendPastRafter; } }

        public int InteriorVerticals { get { return _interiorVerticals; } }


        public bool FireWallHanger { get { return _fireWallHanger; } }

        public float FireWallHangerInstallGap { get { return _fireWallInstallGap; } }

        public bool InstallGapRequiresSpanReduction { get { return _installGapRequiresSpanReduction; } }
        #endregion
    }
}
