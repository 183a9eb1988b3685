using System;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of one framed opening of a wood wall (part 204's OpeningAssembly): whether it
    /// has a header, header cap and sill, header sill and filler, their materials and plies, its
    /// king, trimmer and packing studs, the cripples above and below the opening and their
    /// nailers, the filler studs, how far the header reaches past the opening, and how its
    /// members are trenched. A new opening takes most of them from its wall's opening settings.
    /// The settings are changed in place; a copy (the copy constructor) has trenching settings of
    /// its own, and so do its multi-ply materials and its strap and side blocking. The header
    /// style and safety rail settings come with their types.
    /// </summary>
    [Serializable]
    public partial class OpeningAssemblyProperties : IOpeningAssemblyProperties
    {
        public OpeningAssemblyProperties()
        {
            IncludeHeader = true;
            WallHeaderProperties = HeaderProperties.NewInstance();
            TrenchingProps = new OpeningTrenchingProperties();
            FillerBottomMultiPlyMaterialMap = new MultiPlyMaterialMap();
            SillMultiPlyMaterialMap = new MultiPlyMaterialMap();
            OpeningStrapBlockingProperties = new OpeningStrapBlockingProperties();
            SideBlockingProperties = new OpeningSideBlockingProperties();
        }

        /// <summary>The header style the opening's header is framed in (the library's, shared).</summary>
        public HeaderStylePropertiesBase HeaderStyleProps { get; set; }

        public OpeningAssemblyProperties(OpeningAssemblyProperties source)
            : this()
        {
            if (source == null)
                return;
            ArchFramingMaterial = source.ArchFramingMaterial;
            AutoFlatFillerJackStud = source.AutoFlatFillerJackStud;
            BevelSill = source.BevelSill;
            CreateSillCrippleNailer = source.CreateSillCrippleNailer;
            ExtendHeaderCripple = source.ExtendHeaderCripple;
            ExtendJackStud = source.ExtendJackStud;
            ExtendKingStud = source.ExtendKingStud;
            FabricateFillerCrippleFromPrimarySide = source.FabricateFillerCrippleFromPrimarySide;
            FillerBottomNailerPly = source.FillerBottomNailerPly;
            FillerBottomProjectionPrimarySide = source.FillerBottomProjectionPrimarySide;
            FillerCrippleMaterial = source.FillerCrippleMaterial;
            FillerCripplePly = source.FillerCripplePly;
            FillerCrippleSpacing = source.FillerCrippleSpacing;
            FillerMaterial = source.FillerMaterial;
            FillerTopNailerMaterial = source.FillerTopNailerMaterial;
            FillerTopNailerPly = source.FillerTopNailerPly;
            HeaderCapMaterial = source.HeaderCapMaterial;
            HeaderCrippleBottomNailerMaterial = source.HeaderCrippleBottomNailerMaterial;
            HeaderCrippleBottomNailerPly = source.HeaderCrippleBottomNailerPly;
            HeaderCrippleMaterial = source.HeaderCrippleMaterial;
            HeaderCripplePly = source.HeaderCripplePly;
            HeaderCrippleSpacing = source.HeaderCrippleSpacing;
            HeaderCrippleTopNailerMaterial = source.HeaderCrippleTopNailerMaterial;
            HeaderCrippleTopNailerPly = source.HeaderCrippleTopNailerPly;
            HeaderEndExtension = source.HeaderEndExtension;
            HeaderMaterial = source.HeaderMaterial;
            HeaderOffset = source.HeaderOffset;
            HeaderSillMaterial = source.HeaderSillMaterial;
            HeaderStartExtension = source.HeaderStartExtension;
            IncludeFillerBottomNailer = source.IncludeFillerBottomNailer;
            IncludeFillerTopNailer = source.IncludeFillerTopNailer;
            IncludeHeader = source.IncludeHeader;
            IncludeHeaderCap = source.IncludeHeaderCap;
            IncludeHeaderCrippleBottomNailer = source.IncludeHeaderCrippleBottomNailer;
            IncludeHeaderCrippleTopNailer = source.IncludeHeaderCrippleTopNailer;
            IncludeHeaderSill = source.IncludeHeaderSill;
            IncludeLowerFillerStuds = source.IncludeLowerFillerStuds;
            IncludeSill = source.IncludeSill;
            IncludeUpperFillerStuds = source.IncludeUpperFillerStuds;
            KingStudMat = source.KingStudMat;
            KingStudPly = source.KingStudPly;
            LeftFlushFillerCripplePly = source.LeftFlushFillerCripplePly;
            LeftFlushHeaderCripplePly = source.LeftFlushHeaderCripplePly;
            LeftFlushSillCrippleLength = source.LeftFlushSillCrippleLength;
            LeftFlushSillCripplePly = source.LeftFlushSillCripplePly;
            LeftSupportMaterial = source.LeftSupportMaterial;
            LowerFillerStudMaterial = source.LowerFillerStudMaterial;
            LowerFillerStudOffset = source.LowerFillerStudOffset;
            MinimumFillerCrippleLength = source.MinimumFillerCrippleLength;
            MinimumGapForAutoFlatFillerJackStud = source.MinimumGapForAutoFlatFillerJackStud;
            MinimumHeaderCrippleLength = source.MinimumHeaderCrippleLength;
            MinimumSillCrippleLength = source.MinimumSillCrippleLength;
            OffsetLeftFlushHeaderCripple = source.OffsetLeftFlushHeaderCripple;
            OffsetRightFlushHeaderCripple = source.OffsetRightFlushHeaderCripple;
            PackingStudMat = source.PackingStudMat;
            PackingStudOffset = source.PackingStudOffset;
            PackingStudPly = source.PackingStudPly;
            RightFlushFillerCripplePly = source.RightFlushFillerCripplePly;
            RightFlushHeaderCripplePly = source.RightFlushHeaderCripplePly;
            RightFlushSillCrippleLength = source.RightFlushSillCrippleLength;
            RightFlushSillCripplePly = source.RightFlushSillCripplePly;
            RightSupportMaterial = source.RightSupportMaterial;
            RipFillerBottomNailer = source.RipFillerBottomNailer;
            RunFillerTopNailerOverJacks = source.RunFillerTopNailerOverJacks;
            RunHeaderCrippleTopNailerOverKingStuds = source.RunHeaderCrippleTopNailerOverKingStuds;
            RunHeaderSillOverJacks = source.RunHeaderSillOverJacks;
            RunSillCrippleNailerUnderJacks = source.RunSillCrippleNailerUnderJacks;
            RunSillThroughJacks = source.RunSillThroughJacks;
            SillAngle = source.SillAngle;
            SillCrippleMaterial = source.SillCrippleMaterial;
            SillCrippleNailerMaterial = source.SillCrippleNailerMaterial;
            SillCrippleNailerPly = source.SillCrippleNailerPly;
            SillCripplePly = source.SillCripplePly;
            SillCrippleSpacing = source.SillCrippleSpacing;
            SillPly = source.SillPly;
            SillProjectionPrimarySide = source.SillProjectionPrimarySide;
            SlopeSill = source.SlopeSill;
            TrimmerMat = source.TrimmerMat;
            TrimmerPly = source.TrimmerPly;
            UpperFillerStudMaterial = source.UpperFillerStudMaterial;
            UpperFillerStudOffset = source.UpperFillerStudOffset;
            WallHeaderProperties = source.WallHeaderProperties;
            HeaderStyleProps = source.HeaderStyleProps;
            TrenchingProps = OpeningTrenchingProperties.New(source.TrenchingProps);
            HeaderLocation = source.HeaderLocation;
            ExtendHeaderLeftEndMethod = source.ExtendHeaderLeftEndMethod;
            ExtendHeaderRightEndMethod = source.ExtendHeaderRightEndMethod;
            HeaderCrippleLayout = source.HeaderCrippleLayout;
            FillerCrippleLayout = source.FillerCrippleLayout;
            SillCrippleLayout = source.SillCrippleLayout;
            HeaderCrippleSpacingMethod = source.HeaderCrippleSpacingMethod;
            FillerCrippleSpacingMethod = source.FillerCrippleSpacingMethod;
            SillCrippleSpacingMethod = source.SillCrippleSpacingMethod;
            LeftFlushSillCrippleType = source.LeftFlushSillCrippleType;
            RightFlushSillCrippleType = source.RightFlushSillCrippleType;
            LowerFillerStudLocation = source.LowerFillerStudLocation;
            UpperFillerStudLocation = source.UpperFillerStudLocation;
            FillerBottomMultiPlyMaterialMap = new MultiPlyMaterialMap(source.FillerBottomMultiPlyMaterialMap);
            SillMultiPlyMaterialMap = new MultiPlyMaterialMap(source.SillMultiPlyMaterialMap);
            OpeningStrapBlockingProperties = new OpeningStrapBlockingProperties(source.OpeningStrapBlockingProperties);
            SideBlockingProperties = OpeningSideBlockingProperties.New(source.SideBlockingProperties);
            SafetyRailProps = new SafetyRailSettings(source.SafetyRailProps);
            CopyFramingFrom(source);
        }

        /// <summary>
        /// True when the other settings reach the header past the opening otherwise: another way
        /// or another distance at either end.
        /// </summary>
        public bool IsHeaderExtensionDifferent(OpeningAssemblyProperties other)
        {
            if (other == null)
                return true;
            return ExtendHeaderLeftEndMethod != other.ExtendHeaderLeftEndMethod
                || ExtendHeaderRightEndMethod != other.ExtendHeaderRightEndMethod
                || HeaderStartExtension != other.HeaderStartExtension
                || HeaderEndExtension != other.HeaderEndExtension;
        }

        public bool AutoFlatFillerJackStud { get; set; }

        public bool BevelSill { get; set; }

        public bool CreateSillCrippleNailer { get; set; }

        public bool ExtendHeaderCripple { get; set; }

        public bool ExtendJackStud { get; set; }

        public bool ExtendKingStud { get; set; }

        public bool FabricateFillerCrippleFromPrimarySide { get; set; }

        public bool FillerBottomProjectionPrimarySide { get; set; }

        public bool IncludeFillerBottomNailer { get; set; }

        public bool IncludeFillerTopNailer { get; set; }

        public bool IncludeHeader { get; set; }

        public bool IncludeHeaderCap { get; set; }

        public bool IncludeHeaderCrippleBottomNailer { get; set; }

        public bool IncludeHeaderCrippleTopNailer { get; set; }

        public bool IncludeHeaderSill { get; set; }

        public bool IncludeLowerFillerStuds { get; set; }

        public bool IncludeSill { get; set; }

        public bool IncludeUpperFillerStuds { get; set; }

        public bool OffsetLeftFlushHeaderCripple { get; set; }

        public bool OffsetRightFlushHeaderCripple { get; set; }

        public bool RipFillerBottomNailer { get; set; }

        public bool RunFillerTopNailerOverJacks { get; set; }

        public bool RunHeaderCrippleTopNailerOverKingStuds { get; set; }

        public bool RunHeaderSillOverJacks { get; set; }

        public bool RunSillCrippleNailerUnderJacks { get; set; }

        public RunSillThroughJacksEnum RunSillThroughJacks { get; set; }

        public bool SillProjectionPrimarySide { get; set; }

        public bool SlopeSill { get; set; }

        public int FillerBottomNailerPly { get; set; }

        public int FillerCripplePly { get; set; }

        public int FillerTopNailerPly { get; set; }

        public int HeaderCrippleBottomNailerPly { get; set; }

        public int HeaderCripplePly { get; set; }

        public int HeaderCrippleTopNailerPly { get; set; }

        public int LeftFlushFillerCripplePly { get; set; }

        public int LeftFlushHeaderCripplePly { get; set; }

        public int LeftFlushSillCripplePly { get; set; }

        public int RightFlushFillerCripplePly { get; set; }

        public int RightFlushHeaderCripplePly { get; set; }

        public int RightFlushSillCripplePly { get; set; }

        public int SillCrippleNailerPly { get; set; }

        public int SillCripplePly { get; set; }

        public int SillPly { get; set; }

        public float FillerCrippleSpacing { get; set; }

        public float HeaderCrippleSpacing { get; set; }

        public float HeaderEndExtension { get; set; }

        public float HeaderOffset { get; set; }

        public float HeaderStartExtension { get; set; }

        public float LeftFlushSillCrippleLength { get; set; }

        public float LowerFillerStudOffset { get; set; }

        public float MinimumFillerCrippleLength { get; set; }

        public float MinimumGapForAutoFlatFillerJackStud { get; set; }

        public float MinimumHeaderCrippleLength { get; set; }

        public float MinimumSillCrippleLength { get; set; }

        public float PackingStudOffset { get; set; }

        public float RightFlushSillCrippleLength { get; set; }

        public float SillAngle { get; set; }

        public float SillCrippleSpacing { get; set; }

        public float UpperFillerStudOffset { get; set; }

        public NonDesignMaterialSelection ArchFramingMaterial { get; set; }

        public NonDesignMaterialSelection FillerCrippleMaterial { get; set; }

        public NonDesignMaterialSelection FillerMaterial { get; set; }

        public NonDesignMaterialSelection FillerTopNailerMaterial { get; set; }

        public NonDesignMaterialSelection HeaderCapMaterial { get; set; }

        public NonDesignMaterialSelection HeaderCrippleBottomNailerMaterial { get; set; }

        public NonDesignMaterialSelection HeaderCrippleMaterial { get; set; }

        public NonDesignMaterialSelection HeaderCrippleTopNailerMaterial { get; set; }

        public DesignMaterialSelection HeaderMaterial { get; set; }

        public NonDesignMaterialSelection HeaderSillMaterial { get; set; }

        public NonDesignMaterialSelection LeftSupportMaterial { get; set; }

        public NonDesignMaterialSelection LowerFillerStudMaterial { get; set; }

        public NonDesignMaterialSelection RightSupportMaterial { get; set; }

        public NonDesignMaterialSelection SillCrippleMaterial { get; set; }

        public NonDesignMaterialSelection SillCrippleNailerMaterial { get; set; }

        public NonDesignMaterialSelection UpperFillerStudMaterial { get; set; }

        public StartEndMaterial KingStudMat { get; set; }

        public StartEndMaterial PackingStudMat { get; set; }

        public StartEndMaterial TrimmerMat { get; set; }

        public StartEndPly KingStudPly { get; set; }

        public StartEndPly PackingStudPly { get; set; }

        public StartEndPly TrimmerPly { get; set; }

        public HeaderProperties WallHeaderProperties { get; set; }

        public OpeningTrenchingProperties TrenchingProps { get; set; }

        /// <summary>Where the header is built.</summary>
        public MemberWallFacingSide HeaderLocation { get; set; }

        public ExtendHeaderEnum ExtendHeaderLeftEndMethod { get; set; }

        public ExtendHeaderEnum ExtendHeaderRightEndMethod { get; set; }

        public CrippleLayoutEnum HeaderCrippleLayout { get; set; }

        public CrippleLayoutEnum FillerCrippleLayout { get; set; }

        public CrippleLayoutEnum SillCrippleLayout { get; set; }

        public CrippleSpacingMethodEnum HeaderCrippleSpacingMethod { get; set; }

        public CrippleSpacingMethodEnum FillerCrippleSpacingMethod { get; set; }

        public CrippleSpacingMethodEnum SillCrippleSpacingMethod { get; set; }

        public FlushSillCrippleType LeftFlushSillCrippleType { get; set; }

        public FlushSillCrippleType RightFlushSillCrippleType { get; set; }

        public FillerStudLocation LowerFillerStudLocation { get; set; }

        public FillerStudLocation UpperFillerStudLocation { get; set; }

        /// <summary>The filler bottom nailer's material for each ply.</summary>
        public MultiPlyMaterialMap FillerBottomMultiPlyMaterialMap { get; set; }

        /// <summary>The sill's material for each ply.</summary>
        public MultiPlyMaterialMap SillMultiPlyMaterialMap { get; set; }

        public OpeningStrapBlockingProperties OpeningStrapBlockingProperties { get; set; }

        public OpeningSideBlockingProperties SideBlockingProperties { get; set; }
    }
}
