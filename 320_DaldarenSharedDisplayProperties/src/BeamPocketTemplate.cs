using System;
using Daldaren.Materials;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Where a beam pocket's jacks start from: the left, the right, or centred on the beam.
    /// </summary>
    public enum BeamPocketOrigin
    {
        LeftJacks,
        RightJacks,
        CenterJacks
    }

    /// <summary>
    /// The settings of a wood wall's beam pocket (part 204's BeamPocket): the pocket's size and
    /// place and the margins round the beam, the jacks under it, the king studs at its sides, the
    /// cripples, cap and nailers over it and how they line up, and whether it belongs to a portal.
    /// A template of the default name takes its materials from its wall's settings
    /// (InitializeFromWallProps). Written from its callers (the beam pocket, the wood wall, the
    /// portal's beam pockets).
    /// </summary>
    [Serializable]
    public partial class BeamPocketTemplate : PropertiesBase
    {
        /// <summary>The name of a template made from its wall's settings, not from the library.</summary>
        public const string DefaultTemplateName = "Default";

        public BeamPocketTemplate()
        {
            InitializeDefaultValues();
        }

        public BeamPocketTemplate(BeamPocketTemplate source)
            : base(source)
        {
            BeampocketTemplateName = source.BeampocketTemplateName;
            SideOfPortal = source.SideOfPortal;
            PocketOrigin = source.PocketOrigin;
            PocketOffset = source.PocketOffset;
            PocketBottomHeight = source.PocketBottomHeight;
            MinimumPocketWidth = source.MinimumPocketWidth;
            MinimumPocketHeight = source.MinimumPocketHeight;
            AutoPocketTolerance = source.AutoPocketTolerance;
            ExtendPocketToBeam = source.ExtendPocketToBeam;
            ExtendKingStudsToBeam = source.ExtendKingStudsToBeam;
            MarginLeft = source.MarginLeft;
            MarginRight = source.MarginRight;
            MarginTop = source.MarginTop;
            MarginBottom = source.MarginBottom;
            JackMaterialSelector = source.JackMaterialSelector;
            JackPly = source.JackPly;
            LeftFlushJackPly = source.LeftFlushJackPly;
            RightFlushJackPly = source.RightFlushJackPly;
            IntermediateJackPly = source.IntermediateJackPly;
            JackSpacing = source.JackSpacing;
            RunJacksThroughBottomPlates = source.RunJacksThroughBottomPlates;
            AlignJacksWithCommonStuds = source.AlignJacksWithCommonStuds;
            CreateJackNailer = source.CreateJackNailer;
            JackNailerMaterialSelector = source.JackNailerMaterialSelector;
            UseExistingStuds = source.UseExistingStuds;
            LeftKingStudMaterialSelector = source.LeftKingStudMaterialSelector;
            RightKingStudMaterialSelector = source.RightKingStudMaterialSelector;
            LeftKingStudPly = source.LeftKingStudPly;
            RightKingStudPly = source.RightKingStudPly;
            ExtendLeftEndKingStudThroughPlates = source.ExtendLeftEndKingStudThroughPlates;
            ExtendRightEndKingStudThroughPlates = source.ExtendRightEndKingStudThroughPlates;
            FrameAboveBeam = source.FrameAboveBeam;
            CrippleMaterialSelector = source.CrippleMaterialSelector;
            LeftFlushCripplePly = source.LeftFlushCripplePly;
            RightFlushCripplePly = source.RightFlushCripplePly;
            IntermediateCripplePly = source.IntermediateCripplePly;
            CrippleSpacing = source.CrippleSpacing;
            MinimimumCrippleLength = source.MinimimumCrippleLength;
            AlignCripplesWithJacks = source.AlignCripplesWithJacks;
            WillAlignCripplesWithCommonStuds = source.WillAlignCripplesWithCommonStuds;
            ContinuousCripples = source.ContinuousCripples;
            ContinuouslySupported = source.ContinuouslySupported;
            CreateCap = source.CreateCap;
            CapMaterialSelector = source.CapMaterialSelector;
            CreateCrippleTopNailer = source.CreateCrippleTopNailer;
            CrippleTopNailerMaterialSelector = source.CrippleTopNailerMaterialSelector;
            CreateCrippleBottomNailer = source.CreateCrippleBottomNailer;
            CrippleBottomNailerMaterialSelector = source.CrippleBottomNailerMaterialSelector;
            TrimTopPlatesToBeamPocket = source.TrimTopPlatesToBeamPocket;
            IsPartOfPortal = source.IsPartOfPortal;
            IsPartOfStandalonePortal = source.IsPartOfStandalonePortal;
            IsPortalSupport = source.IsPortalSupport;
        }

        public string BeampocketTemplateName { get; set; }

        // The pocket: where its jacks start, its place along the wall and its bottom, its least size.
        public BeamPocketOrigin PocketOrigin { get; set; }
        public float PocketOffset { get; set; }
        public float PocketBottomHeight { get; set; }
        public float MinimumPocketWidth { get; set; }
        public float MinimumPocketHeight { get; set; }
        public bool AutoPocketTolerance { get; set; }
        public bool ExtendPocketToBeam { get; set; }
        public bool ExtendKingStudsToBeam { get; set; }
        public float MarginLeft { get; set; }
        public float MarginRight { get; set; }
        public float MarginTop { get; set; }
        public float MarginBottom { get; set; }

        // The jacks under the beam.
        public NonDesignMaterialSelection JackMaterialSelector { get; set; }
        public int JackPly { get; set; }
        public int LeftFlushJackPly { get; set; }
        public int RightFlushJackPly { get; set; }
        public int IntermediateJackPly { get; set; }
        public float JackSpacing { get; set; }
        public bool RunJacksThroughBottomPlates { get; set; }
        public bool AlignJacksWithCommonStuds { get; set; }
        public bool CreateJackNailer { get; set; }
        public NonDesignMaterialSelection JackNailerMaterialSelector { get; set; }
        public bool UseExistingStuds { get; set; }

        // The king studs at the pocket's sides.
        public NonDesignMaterialSelection LeftKingStudMaterialSelector { get; set; }
        public NonDesignMaterialSelection RightKingStudMaterialSelector { get; set; }
        public int LeftKingStudPly { get; set; }
        public int RightKingStudPly { get; set; }
        public bool ExtendLeftEndKingStudThroughPlates { get; set; }
        public bool ExtendRightEndKingStudThroughPlates { get; set; }

        // The framing over the beam.
        public bool FrameAboveBeam { get; set; }
        public NonDesignMaterialSelection CrippleMaterialSelector { get; set; }
        public int LeftFlushCripplePly { get; set; }
        public int RightFlushCripplePly { get; set; }
        public int IntermediateCripplePly { get; set; }
        public float CrippleSpacing { get; set; }
        public float MinimimumCrippleLength { get; set; }
        public bool AlignCripplesWithJacks { get; set; }
        public bool WillAlignCripplesWithCommonStuds { get; set; }
        public bool ContinuousCripples { get; set; }
        public bool ContinuouslySupported { get; set; }
        public bool CreateCap { get; set; }
        public NonDesignMaterialSelection CapMaterialSelector { get; set; }
        public bool CreateCrippleTopNailer { get; set; }
        public NonDesignMaterialSelection CrippleTopNailerMaterialSelector { get; set; }
        public bool CreateCrippleBottomNailer { get; set; }
        public NonDesignMaterialSelection CrippleBottomNailerMaterialSelector { get; set; }
        public bool TrimTopPlatesToBeamPocket { get; set; }

        // A portal's beam pocket.
        public bool IsPartOfPortal { get; set; }
        public bool IsPartOfStandalonePortal { get; set; }
        public bool IsPortalSupport { get; set; }

        /// <summary>Whether the template is made from its wall's settings, not taken from the library.</summary>
        public bool IsDefaultTemplateName()
        {
            return string.IsNullOrEmpty(BeampocketTemplateName) || BeampocketTemplateName == DefaultTemplateName;
        }

        /// <summary>
        /// Takes the members' materials from the wall's settings: the wall's king studs at the
        /// sides, its trimmers as jacks, its opening cripples over the beam, its nailers, and its
        /// top plate as the cap.
        /// </summary>
        public void InitializeFromWallProps(WoodWallProperties wallProperties)
        {
            WoodWallMaterialProperties materials = wallProperties == null ? null : wallProperties.MaterialProperties;
            if (materials == null)
            {
                return;
            }
            LeftKingStudMaterialSelector = materials.KingStudMaterialPicker;
            RightKingStudMaterialSelector = materials.KingStudMaterialPicker;
            JackMaterialSelector = materials.TrimmerMaterialPicker;
            CrippleMaterialSelector = materials.CrippleMaterialPicker;
            JackNailerMaterialSelector = materials.NailerMaterialPicker;
            CrippleTopNailerMaterialSelector = materials.NailerMaterialPicker;
            CrippleBottomNailerMaterialSelector = materials.NailerMaterialPicker;
            CapMaterialSelector = materials.TopPlateMaterialPicker;
        }

        /// <summary>Swaps the left and right settings (the pocket seen from the wall's other end).</summary>
        public void MirrorLRProps()
        {
            float margin = MarginLeft;
            MarginLeft = MarginRight;
            MarginRight = margin;
            NonDesignMaterialSelection king = LeftKingStudMaterialSelector;
            LeftKingStudMaterialSelector = RightKingStudMaterialSelector;
            RightKingStudMaterialSelector = king;
            int ply = LeftKingStudPly;
            LeftKingStudPly = RightKingStudPly;
            RightKingStudPly = ply;
            ply = LeftFlushJackPly;
            LeftFlushJackPly = RightFlushJackPly;
            RightFlushJackPly = ply;
            ply = LeftFlushCripplePly;
            LeftFlushCripplePly = RightFlushCripplePly;
            RightFlushCripplePly = ply;
            bool extend = ExtendLeftEndKingStudThroughPlates;
            ExtendLeftEndKingStudThroughPlates = ExtendRightEndKingStudThroughPlates;
            ExtendRightEndKingStudThroughPlates = extend;
            if (PocketOrigin == BeamPocketOrigin.LeftJacks)
                PocketOrigin = BeamPocketOrigin.RightJacks;
            else if (PocketOrigin == BeamPocketOrigin.RightJacks)
                PocketOrigin = BeamPocketOrigin.LeftJacks;
        }

        public override object Clone()
        {
            return new BeamPocketTemplate(this);
        }

        public override void InitializeDefaultValues()
        {
            BeampocketTemplateName = DefaultTemplateName;
            PocketOrigin = BeamPocketOrigin.CenterJacks;
            AutoPocketTolerance = true;
            JackPly = 1;
            LeftFlushJackPly = 1;
            RightFlushJackPly = 1;
            IntermediateJackPly = 1;
            JackSpacing = Units.TolSixteenInchToInternal;
            LeftKingStudPly = 1;
            RightKingStudPly = 1;
            FrameAboveBeam = true;
            LeftFlushCripplePly = 1;
            RightFlushCripplePly = 1;
            IntermediateCripplePly = 1;
            CrippleSpacing = Units.TolSixteenInchToInternal;
            TrimTopPlatesToBeamPocket = true;
        }
    }
}
