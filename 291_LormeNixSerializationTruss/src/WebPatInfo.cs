/*
 * Holds web-pattern settings as a passive data carrier: start locations, direction, chase limits,
 * strongback options, web lengths, counts and webbing modes. Every property is nullable, so an
 * instance can carry any subset of the settings. Nothing in the class validates a value or relates
 * one value to another. It is filled either through the setters or through the constructor that
 * takes every setting.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class WebPatInfo
    {
        public FloorWebStartLocation? StartLeft { get; set; }
        public FloorWebStartLocation? StartRight { get; set; }
        public FloorWebDirection? Direction { get; set; }
        /// <summary>
        /// MinChase and MaxChase are stored as given; a minimum larger than the maximum is not
        /// rejected here.
        /// </summary>
        public float? MinChase { get; set; }
        public float? MaxChase { get; set; }
        public FloorWebPattern? WebPattern { get; set; }
        public float? WebLength { get; set; }
        /// <summary>
        /// This flag and AltHorizontalWebLength are independent, so setting the length does not
        /// turn the flag on. Readers must check both.
        /// </summary>
        public bool? UseAltHorizontalWebLength { get; set; }
        public float? AltHorizontalWebLength { get; set; }
        /// <summary>
        /// The first web lengths are stored apart from DefineInitialWebLengths; nothing here clears
        /// them when that flag is false.
        /// </summary>
        public float? FirstWebLengthLeft { get; set; }
        public float? FirstWebLengthRight { get; set; }
        /// <summary>
        /// The strongback values (this flag, distance, placement flags and block size) are
        /// separate. They can hold numbers while UseStrongbacks is false or null.
        /// </summary>
        public bool? UseStrongbacks { get; set; }
        public float? StrongbackDist { get; set; }
        public bool? SBVertFromBC { get; set; }
        public bool? LeftSideOfChase { get; set; }
        public bool? InsideOfChase { get; set; }
        public bool? AddStrongbackToChase { get; set; }
        public float? StrongbackBlockSize { get; set; }
        public float? TopEndsPosiGap { get; set; }
        public bool? FullUWebOnly { get; set; }
        public bool? AutoWeb_CompressEndMetalWebs { get; set; }
        public bool? IsWarrenPosiAutoWebbing { get; set; }
        public bool? WebToBearing { get; set; }
        public bool? AddVerticalAtEachDiagonalonKwebOnly { get; set; }
        /// <summary>
        /// Counts such as this, NumberOfWebs and FixedDiagonalCount are unchecked int? values, so
        /// zero or negative numbers pass through unchanged.
        /// </summary>
        public int? NumberOfDoubledWebs { get; set; }
        public bool? AltFloatingChasePosition { get; set; }
        public bool? IsGabled { get; set; }
        public bool? DefineInitialWebLengths { get; set; }
        public int? NumberOfWebs { get; set; }
        public FixedChaseWebbingDirectionEnum? FixedChaseWebbingDirection { get; set; }
        public int? FixedDiagonalCount { get; set; }
        public FixedEndEnum? FixedEnd { get; set; }
        public HybridWebbingOption? HybridWebbing { get; set; }
        public float? SquareCutShorterThan { get; set; }
        public bool? MakeWebsPerpToBC { get; set; }

        /// <summary>
        /// Leaves all 35 properties null, so only values set later are non-null.
        /// </summary>
        public WebPatInfo() { }

        /// <summary>
        /// Copies each of the 35 arguments into the property of the same name, in declaration
        /// order, with no checks. Several neighbouring parameters share a type, such as the five
        /// bool? values from fullUWebOnly to addVerticalAtEachDiagonalonKwebOnly, so swapped
        /// positional arguments still compile. Named arguments avoid that.
        /// </summary>
        public WebPatInfo(FloorWebStartLocation? startLeft, FloorWebStartLocation? startRight, FloorWebDirection? direction, float? minChase, float? maxChase,
            FloorWebPattern? webPattern, float? webLength, bool? useAltHorizontalWebLength, float? altHorizontalWebLength, 
            float? firstWebLengthLeft, float? firstWebLengthRight, bool? useStrongbacks, float? strongbackDist,
            bool? sbVertFromBC, bool? leftSideOfChase, bool? insideOfChase, bool? addStrongbackToChase, float? strongbackBlockSize, 
            float? topEndsPosiGap, bool? fullUWebOnly, bool? autoWeb_CompressEndMetalWebs, bool? isWarrenPosiAutoWebbing, bool? webToBearing, 
            bool? addVerticalAtEachDiagonalonKwebOnly, int? numberOfDoubledWebs, bool? altFloatingChasePosition, bool? isGabled, 
            bool? defineInitialWebLengths, int? numberOfWebs, FixedChaseWebbingDirectionEnum? fixedChaseWebbingDirection, 
            int? fixedDiagonalCount, FixedEndEnum? fixedEnd, HybridWebbingOption? hybridWebbing, float? squareCutShorterThan, bool? makeWebsPerpToBC)
        {
            StartLeft = startLeft;
            StartRight = startRight;
            Direction = direction;
            MinChase = minChase;
            MaxChase = maxChase;
            WebPattern = webPattern;
            WebLength = webLength;
            UseAltHorizontalWebLength = useAltHorizontalWebLength;
            AltHorizontalWebLength = altHorizontalWebLength;
            FirstWebLengthLeft = firstWebLengthLeft;
            FirstWebLengthRight = firstWebLengthRight;
            UseStrongbacks = useStrongbacks;
            StrongbackDist = strongbackDist;
            SBVertFromBC = sbVertFromBC;
            LeftSideOfChase = leftSideOfChase;
            InsideOfChase = insideOfChase;
            AddStrongbackToChase = addStrongbackToChase;
            StrongbackBlockSize = strongbackBlockSize;
            TopEndsPosiGap = topEndsPosiGap;
            FullUWebOnly = fullUWebOnly;
            AutoWeb_CompressEndMetalWebs = autoWeb_CompressEndMetalWebs;
            IsWarrenPosiAutoWebbing = isWarrenPosiAutoWebbing;
            WebToBearing = webToBearing;
            AddVerticalAtEachDiagonalonKwebOnly = addVerticalAtEachDiagonalonKwebOnly;
            NumberOfDoubledWebs = numberOfDoubledWebs;
            AltFloatingChasePosition = altFloatingChasePosition;
            IsGabled = isGabled;
            DefineInitialWebLengths = defineInitialWebLengths;
            NumberOfWebs = numberOfWebs;
            FixedChaseWebbingDirection = fixedChaseWebbingDirection;
            FixedDiagonalCount = fixedDiagonalCount;
            FixedEnd = fixedEnd;
            HybridWebbing = hybridWebbing;
            SquareCutShorterThan = squareCutShorterThan;
            MakeWebsPerpToBC = makeWebsPerpToBC;
        }
    }
}
