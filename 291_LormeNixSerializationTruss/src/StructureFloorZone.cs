/*
 * Gathers the settings for webbing one floor zone: the zone segment as start and end points, web
 * distances at each end, opening and panel limits, and web pattern, direction and start and end
 * locations. It also covers gable stud offset and spacing, strongback inclusion and spacing, fixed
 * chase and diagonal options, hybrid webbing and a square cut limit. The class only holds values;
 * how the settings interact is decided by the code that reads them. All thirty-two properties are
 * nullable, and the full constructor assigns them one to one in declared order.
 */
#nullable enable
namespace LormeNix.Serialization.Truss
{
    public sealed class StructureFloorZone
    {
        public bool? DefineInitialWebLocation { get; set; }
        /// <summary>
        /// The zone segment is two separate points; nothing checks that the start differs from the
        /// end or comes before it.
        /// </summary>
        public Point2D? FloorZoneSegmentStart { get; set; }
        public Point2D? FloorZoneSegmentEnd { get; set; }
        public float? LeftWebDistance { get; set; }
        public float? MaximumOpening { get; set; }
        public float? MaximumPanelDistance { get; set; }
        /// <summary>
        /// UseAltHorizontalWebLength and AltHorizontalWebLength are stored independently, so a
        /// length may be kept while the flag is false or null.
        /// </summary>
        public bool? UseAltHorizontalWebLength { get; set; }
        public float? AltHorizontalWebLength { get; set; }
        /// <summary>
        /// MinimumOpening and MaximumOpening are not compared here, so a minimum above the maximum
        /// is accepted.
        /// </summary>
        public float? MinimumOpening { get; set; }
        public int? NumberOfWebsToDouble { get; set; }
        public float? RightWebDistance { get; set; }
        public WebbingDirectionEnum? WebbingDirection { get; set; }
        public WebPatternTypeEnum? WebbingPattern { get; set; }
        /// <summary>
        /// Start and end locations share WebStartLocationEnum, so either property takes any value
        /// of that enum.
        /// </summary>
        public WebStartLocationEnum? WebStartLocation { get; set; }
        public WebStartLocationEnum? WebEndLocation { get; set; }
        public bool? UseAlternateFloatingChaseLocation { get; set; }
        public float? GableStudOffset { get; set; }
        public float? GableStudSpacing { get; set; }
        /// <summary>
        /// Both strongback inclusion settings share IncludeStrongbackEnum, one for the zone and one
        /// for the chase.
        /// </summary>
        public IncludeStrongbackEnum? IncludeStrongbacks { get; set; }
        public IncludeStrongbackEnum? IncludeStrongbacksAtChase { get; set; }
        public StrongbackVerticalLocationEnum? StrongbackVerticaLocationAtChase { get; set; }
        /// <summary>
        /// The reduction height and maximum strongback spacing are separate floats with no range
        /// checks; zero or negative values are stored as given.
        /// </summary>
        public float? StrongbackVerticalReductionHeight { get; set; }
        public float? MaximumStrongbackSpacing { get; set; }
        public int? NumberOfWebs { get; set; }
        public bool? IsOppositeEndToBearing { get; set; }
        public bool? IncludeGableVerticals { get; set; }
        public FixedChaseWebbingDirectionEnum? FixedChaseWebbingDirection { get; set; }
        /// <summary>
        /// FixedDiagonalCount is an int? with no lower bound here, so zero and negative counts are
        /// kept unchanged.
        /// </summary>
        public int? FixedDiagonalCount { get; set; }
        public FixedEndEnum? FixedEnd { get; set; }
        public HybridWebbingOption? HybridWebbing { get; set; }
        public bool? AddVertAtKwebDiagonal { get; set; }
        public float? SquareCutShorterThan { get; set; }

        public StructureFloorZone()
        {
        }

        /// <summary>
        /// There are thirty-two parameters, with many adjacent ones sharing a type in runs of
        /// float? and bool?. A positional call with two arguments swapped still compiles and fills
        /// the wrong properties, so named arguments keep the mapping visible.
        /// </summary>
        public StructureFloorZone(
            bool? defineInitialWebLocation,
            Point2D? floorZoneSegmentStart,
            Point2D? floorZoneSegmentEnd,
            float? leftWebDistance,
            float? maximumOpening,
            float? maximumPanelDistance,
            bool? useAltHorizontalWebLength,
            float? altHorizontalWebLength,
            float? minimumOpening,
            int? numberOfWebsToDouble,
            float? rightWebDistance,
            WebbingDirectionEnum? webbingDirection,
            WebPatternTypeEnum? webbingPattern,
            WebStartLocationEnum? webStartLocation,
            WebStartLocationEnum? webEndLocation,
            bool? useAlternateFloatingChaseLocation,
            float? gableStudOffset,
            float? gableStudSpacing,
            IncludeStrongbackEnum? includeStrongbacks,
            IncludeStrongbackEnum? includeStrongbacksAtChase,
            StrongbackVerticalLocationEnum? strongbackVerticaLocationAtChase,
            float? strongbackVerticalReductionHeight,
            float? maximumStrongbackSpacing,
            int? numberOfWebs,
            bool? isOppositeEndToBearing,
            bool? includeGableVerticals,
            FixedChaseWebbingDirectionEnum? fixedChaseWebbingDirection,
            int? fixedDiagonalCount,
            FixedEndEnum? fixedEnd,
            HybridWebbingOption? hybridWebbing,
            bool? addVertAtKwebDiagonal,
            float? squareCutShorterThan)
        {
            DefineInitialWebLocation = defineInitialWebLocation;
            FloorZoneSegmentStart = floorZoneSegmentStart;
            FloorZoneSegmentEnd = floorZoneSegmentEnd;
            LeftWebDistance = leftWebDistance;
            MaximumOpening = maximumOpening;
            MaximumPanelDistance = maximumPanelDistance;
            UseAltHorizontalWebLength = useAltHorizontalWebLength;
            AltHorizontalWebLength = altHorizontalWebLength;
            MinimumOpening = minimumOpening;
            NumberOfWebsToDouble = numberOfWebsToDouble;
            RightWebDistance = rightWebDistance;
            WebbingDirection = webbingDirection;
            WebbingPattern = webbingPattern;
            WebStartLocation = webStartLocation;
            WebEndLocation = webEndLocation;
            UseAlternateFloatingChaseLocation = useAlternateFloatingChaseLocation;
            GableStudOffset = gableStudOffset;
            GableStudSpacing = gableStudSpacing;
            IncludeStrongbacks = includeStrongbacks;
            IncludeStrongbacksAtChase = includeStrongbacksAtChase;
            StrongbackVerticaLocationAtChase = strongbackVerticaLocationAtChase;
            StrongbackVerticalReductionHeight = strongbackVerticalReductionHeight;
            MaximumStrongbackSpacing = maximumStrongbackSpacing;
            NumberOfWebs = numberOfWebs;
            IsOppositeEndToBearing = isOppositeEndToBearing;
            IncludeGableVerticals = includeGableVerticals;
            FixedChaseWebbingDirection = fixedChaseWebbingDirection;
            FixedDiagonalCount = fixedDiagonalCount;
            FixedEnd = fixedEnd;
            HybridWebbing = hybridWebbing;
            AddVertAtKwebDiagonal = addVertAtKwebDiagonal;
            SquareCutShorterThan = squareCutShorterThan;
        }
    }
}
