/*
 * Holds one girder load record as 57 nullable values: span and spacing figures, setbacks, slopes,
 * jack and corner settings, snow options, basic chord loads, wind and tornado values and several
 * factors. The class does no arithmetic; every number is stored exactly as supplied, and a null
 * means the value was never set rather than zero. Unlike the float-based classes beside it, the
 * distances and loads here are double, so values copied from those classes widen implicitly, while
 * copying back needs an explicit cast.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class GirderLoad 
    {
        public GirderLoad()
        {
        }

        /// <summary>
        /// All 57 parameters are positional and long runs share one type (for example the setback
        /// and slope doubles, or the wind and tornado doubles), so an argument shifted by one place
        /// compiles and ends up in the neighbouring property.
        /// </summary>
        public GirderLoad(
            bool? valid,
            int? request,
            GirderType? typeOfGirder,
            double? span,
            double? spacing,
            double? bearing,
            double? spanCarried,
            double? endSpanCarried,
            double? loadFrom,
            double? loadTo,
            int? appliedTo,
            int? loadAppliedTo,
            double? leftSideSetback,
            double? rightSideSetback,
            double? endSetback,
            double? endOverhangSetback,
            double? sideOverhangSetback,
            double? endCantileverSetback,
            double? sideCantileverSetback,
            double? sideSlope,
            double? endSlope,
            double? distToFrontGirder,
            double? distToBackGirder,
            int? endJackType,
            int? cornerType,
            string endJackTypeName,
            string cornerTypeName,
            int? faceType,
            int? blockingType,
            double? girderSnowFactor,
            bool? trapLoading,
            bool? userSnowFactor,
            bool? primeHipWithStoppedLoad,
            double? stopLoadDistance,
            bool? stopDistFromRight,
            bool? cornerIsCantilevered,
            bool? fasciaBeamIsOnCant,
            double? fasciaBeamLength,
            double? basicTCLiveLoad,
            double? basicTCDeadLoad,
            double? basicBCLiveLoad,
            double? basicBCDeadLoad,
            double? snow,
            double? windMax,
            double? windMin,
            double? windInt,
            double? windIntMax, 
            double? windIntMin,
            double? tornadoMax,
            double? tornadoMin,
            double? tornadoInt,
            double? deadProjFactor,
            double? liveProjFactor,
            double? windProjFactor,
            double? tornadoProjFactor,
            double? basicRainLoad,
            double? importanceForSnow
        )
        {
            // Assignments run in parameter order, one per property; nothing is validated, clamped
            // or defaulted.
            Valid = valid;
            Request = request;
            TypeOfGirder = typeOfGirder;
            Span = span;
            Spacing = spacing;
            Bearing = bearing;
            SpanCarried = spanCarried;
            EndSpanCarried = endSpanCarried;
            LoadFrom = loadFrom;
            LoadTo = loadTo;
            AppliedTo = appliedTo;
            LoadAppliedTo = loadAppliedTo;
            LeftSideSetback = leftSideSetback;
            RightSideSetback = rightSideSetback;
            EndSetback = endSetback;
            EndOverhangSetback = endOverhangSetback;
            SideOverhangSetback = sideOverhangSetback;
            EndCantileverSetback = endCantileverSetback;
            SideCantileverSetback = sideCantileverSetback;
            SideSlope = sideSlope;
            EndSlope = endSlope;
            DistToFrontGirder = distToFrontGirder;
            DistToBackGirder = distToBackGirder;
            EndJackType = endJackType;
            CornerType = cornerType;
            EndJackTypeName = endJackTypeName;
            CornerTypeName = cornerTypeName;
            FaceType = faceType;
            BlockingType = blockingType;
            GirderSnowFactor = girderSnowFactor;
            TrapLoading = trapLoading;
            UserSnowFactor = userSnowFactor;
            PrimeHipWithStoppedLoad = primeHipWithStoppedLoad;
            StopLoadDistance = stopLoadDistance;
            StopDistFromRight = stopDistFromRight;
            CornerIsCantilevered = cornerIsCantilevered;
            FasciaBeamIsOnCant = fasciaBeamIsOnCant;
            FasciaBeamLength = fasciaBeamLength;
            BasicTCLiveLoad = basicTCLiveLoad;
            BasicTCDeadLoad = basicTCDeadLoad;
            BasicBCLiveLoad = basicBCLiveLoad;
            BasicBCDeadLoad = basicBCDeadLoad;
            Snow = snow;
            WindMax = windMax;
            WindMin = windMin;
            WindInt = windInt;
            WindIntMax = windIntMax;
            WindIntMin = windIntMin;
            TornadoMax = tornadoMax;
            TornadoMin = tornadoMin;
            TornadoInt = tornadoInt;
            DeadProjFactor = deadProjFactor;
            LiveProjFactor = liveProjFactor;
            WindProjFactor = windProjFactor;
            TornadoProjFactor = tornadoProjFactor;
            BasicRainLoad = basicRainLoad;
            ImportanceForSnow = importanceForSnow;
        }

        /// <summary>
        /// Valid is a stored flag only; no member of this class sets or reads it.
        /// </summary>
        public bool? Valid { get; set; }

        public int? Request { get; set; }

        public GirderType? TypeOfGirder { get; set; }

        public double? Span { get; set; }

        public double? Spacing { get; set; }

        public double? Bearing { get; set; }

        public double? SpanCarried { get; set; }

        public double? EndSpanCarried { get; set; }

        public double? LoadFrom { get; set; }

        public double? LoadTo { get; set; }

        /// <summary>
        /// AppliedTo and LoadAppliedTo are separate int? values; setting one leaves the other
        /// unchanged.
        /// </summary>
        public int? AppliedTo { get; set; }

        public int? LoadAppliedTo { get; set; }

        public double? LeftSideSetback { get; set; }

        public double? RightSideSetback { get; set; }

        public double? EndSetback { get; set; }

        public double? EndOverhangSetback { get; set; }

        public double? SideOverhangSetback { get; set; }

        public double? EndCantileverSetback { get; set; }

        public double? SideCantileverSetback { get; set; }

        public double? SideSlope { get; set; }

        public double? EndSlope { get; set; }

        public double? DistToFrontGirder { get; set; }

        public double? DistToBackGirder { get; set; }

        /// <summary>
        /// The numeric types here and the names in EndJackTypeName and CornerTypeName are stored
        /// independently, so nothing keeps a code and its name in step.
        /// </summary>
        public int? EndJackType { get; set; }

        public int? CornerType { get; set; }

        public string EndJackTypeName { get; set; }

        public string CornerTypeName { get; set; }

        public int? FaceType { get; set; }

        public int? BlockingType { get; set; }

        /// <summary>
        /// GirderSnowFactor holds a number while UserSnowFactor holds only a flag; both are set
        /// separately, and no code here picks one based on the other.
        /// </summary>
        public double? GirderSnowFactor { get; set; }

        public bool? TrapLoading { get; set; }

        public bool? UserSnowFactor { get; set; }

        /// <summary>
        /// StopLoadDistance and StopDistFromRight are separate fields; the flag records a side, but
        /// no code here converts the distance between sides.
        /// </summary>
        public bool? PrimeHipWithStoppedLoad { get; set; }

        public double? StopLoadDistance { get; set; }

        public bool? StopDistFromRight { get; set; }

        public bool? CornerIsCantilevered { get; set; }

        public bool? FasciaBeamIsOnCant { get; set; }

        public double? FasciaBeamLength { get; set; }

        /// <summary>
        /// The four basic chord loads are independent doubles, with no total or derived value
        /// stored beside them.
        /// </summary>
        public double? BasicTCLiveLoad { get; set; }

        public double? BasicTCDeadLoad { get; set; }

        public double? BasicBCLiveLoad { get; set; }

        public double? BasicBCDeadLoad { get; set; }

        public double? Snow { get; set; }

        /// <summary>
        /// Wind and tornado each keep their own maximum, minimum and intermediate values; no
        /// ordering such as min ≤ max is checked.
        /// </summary>
        public double? WindMax { get; set; }

        public double? WindMin { get; set; }

        public double? WindInt { get; set; }

        public double? WindIntMax { get; set; }

        public double? WindIntMin { get; set; }

        public double? TornadoMax { get; set; }

        public double? TornadoMin { get; set; }

        public double? TornadoInt { get; set; }

        /// <summary>
        /// Four factors, one each for dead, live, wind and tornado, sit apart from the loads they
        /// go with; this class never applies them to those loads.
        /// </summary>
        public double? DeadProjFactor { get; set; }

        public double? LiveProjFactor { get; set; }

        public double? WindProjFactor { get; set; }

        public double? TornadoProjFactor { get; set; }

        public double? BasicRainLoad { get; set; }

        public double? ImportanceForSnow { get; set; }
    }
}
