/*
 * Holds the many settings of a floor truss end detail. These cover extensions, ribbons, end and
 * short-end verticals, firecut, rafter and firewall options, and bottom-chord lengths, mostly as
 * nullable numbers, flags, enums and material Guids. Two lists, TopRibbonDepths and
 * ShortEndVerticalCounts, sit beside single-value properties with similar names. The object is
 * built empty and filled through setters, or built in one call through the full constructor.
 * ExchangeFloorKeyData reuses it for its bottom-chord end settings.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeFloorEndData : ITrussDetailData
    {
        public float? TrussExtension { get; set; }

        public FloorEndTrimmableMaterialType? TrimmableType { get; set; }

        /// <summary>
        /// Like the other material IDs in this class, this is a nullable Guid, so it can be left
        /// without any value.
        /// </summary>
        public Guid? TrimmableEndMaterialID { get; set; }

        public float? TrimmableEndLength { get; set; }

        public float? TopRibbonDepth { get; set; }

        /// <summary>
        /// A list kept beside the scalar TopRibbonDepth. The two are independent properties, and
        /// nothing here keeps them consistent. It has no initializer, so after the parameterless
        /// constructor it is null rather than empty, and readers must check it before iterating.
        /// </summary>
        public List<float> TopRibbonDepths { get; set; }

        public float? TopChordExtension { get; set; }

        public bool? SquareCutTopChordOfFirecut { get; set; }

        public Guid? ShortEndVerticalsMaterialID { get; set; }

        public int? ShortEndVerticals { get; set; }

        /// <summary>
        /// Like TopRibbonDepths, this list starts null and is independent of the single
        /// ShortEndVerticals count. A list with three entries can sit beside a ShortEndVerticals of
        /// 1 without any complaint.
        /// </summary>
        public List<int> ShortEndVerticalCounts { get; set; }

        public float? PosiWebOverlap { get; set; }

        public bool? HasTopRibbon { get; set; }

        public bool? HasRibbon { get; set; }

        public bool? HasEndVerticalOffsets { get; set; }

        public bool? HasBottomRibbon { get; set; }

        public float? FireCutOffset { get; set; }

        public float? EndVerticalsGap { get; set; }

        public int? EndVerticals { get; set; }

        public float? EndVerticalSetback { get; set; }

        public FloorEndDetailType? EndDetail { get; set; }

        public int? CutTopChordByVerticals { get; set; }

        public int? CutBottomChordByVerticals { get; set; }

        public float? BottomRibbonDepth { get; set; }

        public float? AdditionalBottomChordLength { get; set; }

        public bool? AddVerticalToFirecut { get; set; }

        public bool? AddAdditionalBottomChord { get; set; }

        public float? RafterHeelHeight { get; set; }

        /// <summary>
        /// Only a stored flag. No code here chooses between RafterSlope and RafterHeelHeight based
        /// on it, so both values are kept whatever the flag holds.
        /// </summary>
        public bool? UseSlopeMethod { get; set; }

        public float? RafterSlope { get; set; }

        public float? RafterTCExtension { get; set; }

        public int? WebsToBearing { get; set; }

        public int? RafterShortEndBlocks { get; set; }

        public float? RafterDoubleBCLength { get; set; }

        public float? RafterHoldback { get; set; }

        public float? DistanceToFirstVertical { get; set; }

        public bool? PlateExtendPastRafter { get; set; }

        public int? InteriorVerticals { get; set; }

        /// <summary>
        /// FireWallHanger, FireWallInstallGap and InstallGapRequiresSpanReduction are separate
        /// values. Turning the flag off does not clear the gap.
        /// </summary>
        public bool? FireWallHanger { get; set; }

        public float? FireWallInstallGap { get; set; }

        public bool? InstallGapRequiresSpanReduction { get; set; }

        public int? NumberRibbonNotches { get; set; }

        public float? BottomChordHoldback { get; set; }

        public float? ShortBottomChordLength { get; set; }

        public int? ShortBottomChords { get; set; }

        public ExchangeFloorEndData()
        {
        }

        /// <summary>
        /// Assigns every argument to its matching property. The two List arguments are stored by
        /// reference rather than copied, so later changes made through the caller's list also
        /// appear in this object, and the reverse holds too.
        /// </summary>
        public ExchangeFloorEndData(float? trussExtension, FloorEndTrimmableMaterialType? trimmableType, Guid? trimmableEndMaterialID, float? trimmableEndLength, float? topRibbonDepth, List<float> topRibbonDepths, float? topChordExtension, bool? squareCutTopChordOfFirecut, Guid? shortEndVerticalsMaterialID, int? shortEndVerticals, List<int> shortEndVerticalCounts, float? posiWebOverlap, bool? hasTopRibbon, bool? hasRibbon, bool? hasEndVerticalOffsets, bool? hasBottomRibbon, float? fireCutOffset, float? endVerticalsGap, int? endVerticals, float? endVerticalSetback, FloorEndDetailType? endDetail, int? cutTopChordByVerticals, int? cutBottomChordByVerticals, float? bottomRibbonDepth, float? additionalBottomChordLength, bool? addVerticalToFirecut, bool? addAdditionalBottomChord, float? rafterHeelHeight, bool? useSlopeMethod, float? rafterSlope, float? rafterTCExtension, int? websToBearing, int? rafterShortEndBlocks, float? rafterDoubleBCLength, float? rafterHoldback, float? distanceToFirstVertical, bool? plateExtendPastRafter, int? interiorVerticals, bool? fireWallHanger, float? fireWallInstallGap, bool? installGapRequiresSpanReduction, int? numberRibbonNotches, float? bottomChordHoldback, float? shortBottomChordLength, int? shortBottomChords)
        {
            TrussExtension = trussExtension;
            TrimmableType = trimmableType;
            TrimmableEndMaterialID = trimmableEndMaterialID;
            TrimmableEndLength = trimmableEndLength;
            TopRibbonDepth = topRibbonDepth;
            // Keeps the caller's list instance itself, not a snapshot.
            TopRibbonDepths = topRibbonDepths;
            TopChordExtension = topChordExtension;
            SquareCutTopChordOfFirecut = squareCutTopChordOfFirecut;
            ShortEndVerticalsMaterialID = shortEndVerticalsMaterialID;
            ShortEndVerticals = shortEndVerticals;
            ShortEndVerticalCounts = shortEndVerticalCounts;
            PosiWebOverlap = posiWebOverlap;
            HasTopRibbon = hasTopRibbon;
            HasRibbon = hasRibbon;
            HasEndVerticalOffsets = hasEndVerticalOffsets;
            HasBottomRibbon = hasBottomRibbon;
            FireCutOffset = fireCutOffset;
            EndVerticalsGap = endVerticalsGap;
            ShortEndVerticalCounts = shortEndVerticalCounts;
            EndVerticals = endVerticals;
            EndVerticalSetback = endVerticalSetback;
            EndDetail = endDetail;
            CutTopChordByVerticals = cutTopChordByVerticals;
            CutBottomChordByVerticals = cutBottomChordByVerticals;
            BottomRibbonDepth = bottomRibbonDepth;
            AdditionalBottomChordLength = additionalBottomChordLength;
            AddVerticalToFirecut = addVerticalToFirecut;
            AddAdditionalBottomChord = addAdditionalBottomChord;
            RafterHeelHeight = rafterHeelHeight;
            UseSlopeMethod = useSlopeMethod;
            RafterSlope = rafterSlope;
            RafterTCExtension = rafterTCExtension;
            WebsToBearing = websToBearing;
            RafterShortEndBlocks = rafterShortEndBlocks;
            RafterDoubleBCLength = rafterDoubleBCLength;
            RafterHoldback = rafterHoldback;
            DistanceToFirstVertical = distanceToFirstVertical;
            PlateExtendPastRafter = plateExtendPastRafter;
            InteriorVerticals = interiorVerticals;
            FireWallHanger = fireWallHanger;
            FireWallInstallGap = fireWallInstallGap;
            InstallGapRequiresSpanReduction = installGapRequiresSpanReduction;
            NumberRibbonNotches = numberRibbonNotches;
            BottomChordHoldback = bottomChordHoldback;
            ShortBottomChordLength = shortBottomChordLength;
            ShortBottomChords = shortBottomChords;
        }
    }
}
