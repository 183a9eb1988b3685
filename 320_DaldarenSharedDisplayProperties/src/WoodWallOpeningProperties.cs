using System;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A wood wall's settings for the openings framed in it (WoodWallProperties.
    /// WoodWallOpeningProperties): what a new opening's header, sill, cripples, filler and
    /// strap blocking take from the wall (see part 204's WoodWall.GetWallOpeningInputProperties).
    /// The header place and the load chart come with their types.
    /// </summary>
    [Serializable]
    public sealed class WoodWallOpeningProperties
    {
        /// <summary>A copy of the settings (new settings when there are none).</summary>
        public static WoodWallOpeningProperties New(WoodWallOpeningProperties source)
        {
            return source == null ? new WoodWallOpeningProperties() : (WoodWallOpeningProperties)source.MemberwiseClone();
        }

        public bool OpeningStrapBlocking { get; set; }

        /// <summary>The load chart (its name) the wall's opening headers are sized from.</summary>
        public string CurrentLoadChart { get; set; }

        public bool OffsetFlushHeaderCripple { get; set; }

        public RunSillThroughJacksEnum RunSillThroughJacks { get; set; }

        public bool RunSillCrippleBottomNailerUnderJacks { get; set; }

        public bool RunHeaderSillOverJacks { get; set; }

        public bool RunHeaderCrippleTopNailerOverKingStuds { get; set; }

        public bool RunFillerTopNailerOverJacks { get; set; }

        public bool RipFillerBottomNailer { get; set; }

        public bool IsWindowSillSlope { get; set; }

        public bool IncludeUpperFillerStuds { get; set; }

        public bool IncludeLowerFillerStuds { get; set; }

        public bool IncludeHeaderSill { get; set; }

        public bool IncludeHeaderCap { get; set; }

        public bool FabricateFillerCrippleFromPrimarySide { get; set; }

        public bool ExtendKingStudTrimmerThruBtmPlate { get; set; }

        public bool ExtendKingStud { get; set; }

        public bool ExtendJackStud { get; set; }

        public bool ExtendHeaderCripple { get; set; }

        public bool EliminateCripples { get; set; }

        public bool CreateSillCrippleBottomNailer { get; set; }

        public bool CreateHeaderCrippleTopNailer { get; set; }

        public bool CreateHeaderCrippleBottomNailer { get; set; }

        public bool CreateFillerTopNailer { get; set; }

        public bool CreateFillerBottomNailer { get; set; }

        public bool BevelSill { get; set; }

        public bool AutoFlatFillerJackStud { get; set; }

        public bool AllowHeaderTopPlateOverlap { get; set; }

        public int FlushCripplePly { get; set; }

        public int PackingStudPly { get; set; }

        public int FlushSillCripplePly { get; set; }

        public int FlushHeaderCripplePly { get; set; }

        public int WindowSillPly { get; set; }

        public int SillCripplePly { get; set; }

        public int HeaderCripplePly { get; set; }

        public int HeaderCrippleBottomNailerPly { get; set; }

        public int CripplePly { get; set; }

        public float MinimumCrippleLength { get; set; }

        public float CrippleSpacing { get; set; }

        public float TopStrapVerticalOffset { get; set; }

        public float MinimumTopStrapBlockingLength { get; set; }

        public float MinimumBottomStrapBlockingLength { get; set; }

        public float FlushSillCrippleLength { get; set; }

        public float WindowSillAngle { get; set; }

        public float UpperFillerStudOffset { get; set; }

        public float MinimumGapForAutoFlatFillerJackStud { get; set; }

        public float LowerFillerStudOffset { get; set; }

        public float HeaderStartExtension { get; set; }

        public float HeaderOffset { get; set; }

        public float HeaderEndExtension { get; set; }

        public float CrippleOpeningWidth { get; set; }

        public float CrippleLength { get; set; }

        public NonDesignMaterialSelection UpperFillerStudMaterial { get; set; }

        public NonDesignMaterialSelection LowerFillerStudMaterial { get; set; }

        public NonDesignMaterialSelection StrapBlockingMaterialSelector { get; set; }

        public NonDesignMaterialSelection RightSupportMaterial { get; set; }

        public NonDesignMaterialSelection LeftSupportMaterial { get; set; }

        /// <summary>Where the header is built.</summary>
        public MemberWallFacingSide HeaderLocation { get; set; }

        public ExtendHeaderEnum ExtendHeaderLeftEndMethod { get; set; }

        public ExtendHeaderEnum ExtendHeaderRightEndMethod { get; set; }

        public CrippleLayoutEnum CrippleLayoutType { get; set; }

        public CrippleSpacingMethodEnum CrippleSpacingMethod { get; set; }

        public FlushSillCrippleType FlushSillCrippleType { get; set; }

        public FillerStudLocation LowerFillerStudLocation { get; set; }

        public FillerStudLocation UpperFillerStudLocation { get; set; }

        public TopStrapLocationEnum TopStrapBlockingLocation { get; set; }

        public BlockingJustification TopStrapBlockingJustification { get; set; }

        public BlockingJustification BottomStrapBlockingJustification { get; set; }
    }
}
