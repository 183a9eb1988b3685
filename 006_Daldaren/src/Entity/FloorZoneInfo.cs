// The floor truss's web zones as the truss model reads them (IFloorZone), and a step detail that
// stands for the two of a step floor (part 204's truss header makes the zones too). A webbing
// detail's settings hold its webbing method and whether gable verticals go in; the zone's other
// settings are left at their kinds' defaults, for the design's own.
using LormeNix.Common.BusinessEntities;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.TrussBase;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A web zone's settings, from a webbing detail's.
    /// </summary>
    public class TempFloorZoneRegion : IWebbingZoneProperties
    {
        public TempFloorZoneRegion(IDetailTrussDetailProperty properties)
        {
            Properties = properties as WebbingDetailProperties;
        }

        public WebbingDetailProperties Properties { get; }

        public WebPatternTypeEnum WebbingPattern => default(WebPatternTypeEnum);
        public LormeNix.ModeledTruss.WebbingDirectionEnum WebbingDirection => default(LormeNix.ModeledTruss.WebbingDirectionEnum);
        public WebStartLocationEnum StartLocation => default(WebStartLocationEnum);
        public WebStartLocationEnum EndLocation => default(WebStartLocationEnum);
        public float MinimumChaseWidth => default(float);
        public float MaximumChaseWidth => default(float);
        public bool IsOppositeEndToBearing => default(bool);
        public IncludeStrongbackEnum IncludeStrongback => default(IncludeStrongbackEnum);
        public IncludeStrongbackEnum IncludeStrongbackAtChase => default(IncludeStrongbackEnum);
        public float MaximumStrongbackSpacing => default(float);
        public StrongbackVerticalLocationEnum StrongbackVerticalLocation => default(StrongbackVerticalLocationEnum);
        public float StrongbackVerticalReductionHeight => default(float);
        public int NumberOfVerticals => default(int);
        public bool UseAlternateFloatingChaseLocation => default(bool);
        public FixedChaseWebbingDirectionEnum WebbingDirectionAtFixedChase => default(FixedChaseWebbingDirectionEnum);
        public int FixedDiagonalCount => default(int);
        public FixedEndEnum FixedEnd => default(FixedEndEnum);
    }

    /// <summary>
    /// A web zone of a truss: its stretch along the truss, its settings and its outline.
    /// </summary>
    public class FloorZoneInfo : IFloorZone
    {
        public FloorZoneInfo(LineSeg segment, TempFloorZoneRegion region, FPoint[] polygon)
        {
            FloorZoneSegment = new LineSeg2D(new Point2D(segment[0].X, segment[0].Y), new Point2D(segment[1].X, segment[1].Y));
            Region = region;
            Polygon = polygon;
        }

        public LineSeg2D FloorZoneSegment { get; }

        public TempFloorZoneRegion Region { get; }

        public FPoint[] Polygon { get; }

        public IWebbingZoneProperties WebbingProperties => Region;

        public bool IncludeGableVerticals => Region.Properties != null && Region.Properties.IncludeGableVerticals;

        public float GableVerticalMemberSpacing => default(float);
        public LormeNix.ModeledTruss.WebbingDirectionEnum GableStudLayout => default(LormeNix.ModeledTruss.WebbingDirectionEnum);
        public SheathArea GableSheathArea => default(SheathArea);
        public SheathPlys GableSheathPly => default(SheathPlys);
        public IMaterial GableSheathMaterial => default(IMaterial);
        public float GableStudOffset => default(float);
        public float GableStudSpacing => default(float);
        public ThreeWebJointLocationEnum ThreeWebJointLocation => default(ThreeWebJointLocationEnum);
        public GableWebStartLocationEnum GableWebStartLocation => default(GableWebStartLocationEnum);
        public float CutWebHorizontalLength => default(float);
    }

    /// <summary>
    /// A step detail standing for both of a step floor's: its top chord steps at its own place and
    /// comes back at the other's.
    /// </summary>
    public class FloorTrussCombinedStepDetail : FloorTrussDetail
    {
        public FloorTrussCombinedStepDetail(FPoint otherLocation)
            : base(FloorTrussDetailType.TopChordStepDetail, true)
        {
            OtherLocation = otherLocation;
        }

        /// <summary>The other step detail's place.</summary>
        public FPoint OtherLocation { get; }

        protected override FloorTrussDetail NewDetail()
        {
            return new FloorTrussCombinedStepDetail(OtherLocation);
        }
    }
}
