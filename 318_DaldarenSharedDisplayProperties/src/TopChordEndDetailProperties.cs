using System;
using Daldaren.Materials;
using IMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;
using LormeNix.ModeledTruss.Details;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The shared settings of a top chord bearing end detail: the gap and block at the bearing,
    /// the end verticals and first panel's webbing, the additional top chord, the bottom chord's
    /// hold back and extension, the pelmet end. Lengths are in display units. Interned: change it
    /// through the New_… methods.
    /// </summary>
    [Serializable]
    public class TopChordEndDetailProperties : InternedDetailProperties<TopChordEndDetailProperties>
    {
        public enum TopChordEndDetailType
        {
            None,
            AddAdditionalTopChord,
            PelmetEnd,
        }

        private TopChordEndDetailType topChordEndDetail;
        private float? height;
        private float bearingGap;
        private bool includeBlock;
        private NonDesignMaterialSelection blockMaterialSelection;
        private float bottomChordHoldBack;
        private int endVerticals;
        private int cutBottomChordByVerticals;
        private bool doubleWeb;
        private bool includeVertAtEndOfFirstWeb;
        private bool firstPanelWithFortyFiveDegreeWeb;
        private bool firstPanelHasWebbing;
        private bool addAdditionalTopChord;
        private int additionalTopChordPly;
        private bool autoCalculateAdditionalTopChordLength;
        private bool autoTrimAdditionalTC;
        private float additionalTopChordLength;
        private bool addAdditionalTopChordEndVertical;
        private bool hasEndVertical;
        private bool autoCalculateBlockCount;
        private int numberOfBlocks;
        private bool specifyBlockMaterial;
        private bool bottomChordExtensionRequired;
        private float bottomChordExtensionValue;
        private float pelmetEndBottomChordOffset;
        private float pelmetEndBottomChordHoldBackValue;
        private int pelmetEndNumberOfFullVerticals;
        private float pelmetEndFullVerticalOffset;
        private bool cutLowerTCToVertical;

        protected override object[] Values => new object[] { topChordEndDetail, height, bearingGap, includeBlock, blockMaterialSelection?.SelectedInventoryMaterial, bottomChordHoldBack, endVerticals, cutBottomChordByVerticals, doubleWeb, includeVertAtEndOfFirstWeb, firstPanelWithFortyFiveDegreeWeb, firstPanelHasWebbing, addAdditionalTopChord, additionalTopChordPly, autoCalculateAdditionalTopChordLength, autoTrimAdditionalTC, additionalTopChordLength, addAdditionalTopChordEndVertical, hasEndVertical, autoCalculateBlockCount, numberOfBlocks, specifyBlockMaterial, bottomChordExtensionRequired, bottomChordExtensionValue, pelmetEndBottomChordOffset, pelmetEndBottomChordHoldBackValue, pelmetEndNumberOfFullVerticals, pelmetEndFullVerticalOffset, cutLowerTCToVertical };

        public TopChordEndDetailType TopChordEndDetail => topChordEndDetail;

        public float? Height => height;

        public float BearingGap => bearingGap;

        public bool IncludeBlock => includeBlock;

        public float BottomChordHoldBack => bottomChordHoldBack;

        public int EndVerticals => endVerticals;

        public int CutBottomChordByVerticals => cutBottomChordByVerticals;

        public bool DoubleWeb => doubleWeb;

        public bool IncludeVertAtEndOfFirstWeb => includeVertAtEndOfFirstWeb;

        public bool FirstPanelWithFortyFiveDegreeWeb => firstPanelWithFortyFiveDegreeWeb;

        public bool FirstPanelHasWebbing => firstPanelHasWebbing;

        public bool AddAdditionalTopChord => addAdditionalTopChord;

        public int AdditionalTopChordPly => additionalTopChordPly;

        public bool AutoCalculateAdditionalTopChordLength => autoCalculateAdditionalTopChordLength;

        public bool AutoTrimAdditionalTC => autoTrimAdditionalTC;

        public float AdditionalTopChordLength => additionalTopChordLength;

        public bool AddAdditionalTopChordEndVertical => addAdditionalTopChordEndVertical;

        public bool HasEndVertical => hasEndVertical;

        public bool AutoCalculateBlockCount => autoCalculateBlockCount;

        public int NumberOfBlocks => numberOfBlocks;

        public bool SpecifyBlockMaterial => specifyBlockMaterial;

        public bool BottomChordExtensionRequired => bottomChordExtensionRequired;

        public float BottomChordExtensionValue => bottomChordExtensionValue;

        public float PelmetEndBottomChordOffset => pelmetEndBottomChordOffset;

        public float PelmetEndBottomChordHoldBackValue => pelmetEndBottomChordHoldBackValue;

        public int PelmetEndNumberOfFullVerticals => pelmetEndNumberOfFullVerticals;

        public float PelmetEndFullVerticalOffset => pelmetEndFullVerticalOffset;

        public bool CutLowerTCToVertical => cutLowerTCToVertical;

        public IMaterial BlockMaterial => blockMaterialSelection == null ? null : Daldaren.SuiteHelpers.Materials.GetMaterial(blockMaterialSelection.SelectedInventoryMaterial);


        public override void InitializeDefaultValues()
        {
            topChordEndDetail = TopChordEndDetailType.None;
            endVerticals = 1;
            firstPanelHasWebbing = true;
            additionalTopChordPly = 1;
            autoCalculateAdditionalTopChordLength = true;
            hasEndVertical = true;
            autoCalculateBlockCount = true;
        }

        public static TopChordEndDetailProperties New()
        {
            var properties = new TopChordEndDetailProperties();
            properties.InitializeDefaultValues();
            return Intern(properties);
        }

        /// <summary>The same settings (interned: the instance itself, or the defaults for none).</summary>
        public static TopChordEndDetailProperties New(TopChordEndDetailProperties src)
        {
            return src == null ? New() : Intern(src);
        }

        public static TopChordEndDetailProperties New_TopChordEndDetail(TopChordEndDetailProperties src, TopChordEndDetailType value)
        {
            TopChordEndDetailProperties copy = (src ?? New()).Copy();
            copy.topChordEndDetail = value;
            return Intern(copy);
        }

        /// <summary>
        /// The largest gap at a top chord bearing: half an inch, as the building code's top chord
        /// bearing limits allow.
        /// </summary>
        public static float MaxAllowableBearingGap => 0.5f * Units.TolInchToInternal;

        public static TopChordEndDetailProperties New_BearingGap(TopChordEndDetailProperties src, float value)
        {
            TopChordEndDetailProperties copy = (src ?? New()).Copy();
            copy.bearingGap = value;
            return Intern(copy);
        }

        public static TopChordEndDetailProperties New_BottomChordHoldBack(TopChordEndDetailProperties src, float value)
        {
            TopChordEndDetailProperties copy = (src ?? New()).Copy();
            copy.bottomChordHoldBack = value;
            return Intern(copy);
        }

        public static TopChordEndDetailProperties New_IncludeBlock(TopChordEndDetailProperties src, bool value)
        {
            TopChordEndDetailProperties copy = (src ?? New()).Copy();
            copy.includeBlock = value;
            return Intern(copy);
        }

        public static TopChordEndDetailProperties New_Height(TopChordEndDetailProperties src, float? value)
        {
            TopChordEndDetailProperties copy = (src ?? New()).Copy();
            copy.height = value;
            return Intern(copy);
        }

        /// <summary>The design engine's detail data (lengths in suite units) as settings, the block in the given material (resolved by the caller from the truss).</summary>
        public static TopChordEndDetailProperties New_FromTopChordEndInterface(IDetailTrussTopChordEndData data, NonDesignMaterialSelection blockMaterial)
        {
            var units = UnitsFactory.DefaultInstance;
            TopChordEndDetailProperties copy = New().Copy();
            copy.topChordEndDetail = (data as IRoofPosiStrutTopChordBearingData)?.EndDetailType == PosiStrutTopChordEndDetailType.PelmetEnd ? TopChordEndDetailType.PelmetEnd
                : data.AddAdditionalTopChord ? TopChordEndDetailType.AddAdditionalTopChord : TopChordEndDetailType.None;
            copy.bearingGap = units.DistanceFromSuite(data.BearingGap);
            copy.includeBlock = data.IncludeBlock;
            copy.blockMaterialSelection = blockMaterial;
            copy.bottomChordHoldBack = units.DistanceFromSuite(data.BottomChordHoldBack);
            copy.endVerticals = data.EndVerticals;
            copy.cutBottomChordByVerticals = data.CutBottomChordByVerticals;
            copy.doubleWeb = data.DoubleWeb;
            copy.includeVertAtEndOfFirstWeb = data.IncludeVertAtEndOfFirstWeb;
            copy.firstPanelWithFortyFiveDegreeWeb = data.FirstPanelWithFortyFiveDegreeWeb;
            copy.firstPanelHasWebbing = data.FirstPanelHasWebbing;
            copy.addAdditionalTopChord = data.AddAdditionalTopChord;
            copy.additionalTopChordPly = data.AdditionalTopChordPly;
            copy.autoCalculateAdditionalTopChordLength = data.AutoCalculateAdditionalTopChordLength;
            copy.autoTrimAdditionalTC = data.AutoTrimAdditionalTC;
            copy.additionalTopChordLength = units.DistanceFromSuite(data.AdditionalTopChordLength);
            copy.addAdditionalTopChordEndVertical = data.AddAdditionalTopChordEndVertical;
            copy.hasEndVertical = data.HasEndVertical;
            copy.autoCalculateBlockCount = data.AutoCalculateBlockCount;
            copy.numberOfBlocks = data.NumberOfBlocks;
            copy.specifyBlockMaterial = data.SpecifyBlockMaterial;
            copy.bottomChordExtensionRequired = data.BottomChordExtensionRequired;
            copy.bottomChordExtensionValue = units.DistanceFromSuite(data.BottomChordExtensionValue);
            copy.pelmetEndBottomChordOffset = units.DistanceFromSuite(data.PelmetEndBottomChordOffset);
            copy.pelmetEndBottomChordHoldBackValue = units.DistanceFromSuite(data.PelmetEndBottomChordHoldBack);
            copy.pelmetEndNumberOfFullVerticals = data.PelmetEndNumberOfFullVerticals;
            copy.pelmetEndFullVerticalOffset = units.DistanceFromSuite(data.PelmetEndFullVerticalOffset);
            copy.cutLowerTCToVertical = data.CutLowerTCToVertical;
            return Intern(copy);
        }

    }
}
