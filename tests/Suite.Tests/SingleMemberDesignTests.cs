using System;
using System.Collections.Generic;
using System.Linq;
using Lormenix.Design;
using LormeNix.Analysis;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.NorthAmerica;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.SingleMemberDesign.NorthAmerica;
using LormeNix.Support;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The single member design engine (part 184): a member's payload routed to CSA O86 or NDS
    /// design, analysed on its supports and checked product by product. The payload is the
    /// framer's, so it is made here: a 1-3/4" x 11-7/8" LVL flush beam 12 ft long on two 3 1/2"
    /// walls at its ends, with a uniform dead and floor live load over its length (gravity loads
    /// are negative, as the analysis takes them).
    /// </summary>
    public class SingleMemberDesignTests
    {
        private const float SpanFeet = 12f, WallInches = 3.5f, DeadPlf = 200f, LivePlf = 400f;

        public SingleMemberDesignTests()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
        }

        private static float Psi(float value) => UnitsAPI.ConvertToInternal(value, PressureMeasurementUnit.PoundsPerSquareInch);

        private sealed class Lvl : IRectangularEwpInfo
        {
            private readonly RectangularShapeProperties values = new RectangularShapeProperties
            {
                ModulusOfElasticityEx = Psi(2.0e6f), BendingDesignValueFb = Psi(2600f), ShearParallelToGrainFv = Psi(285f),
                CompressionPerpendicularToGrainFcperp = Psi(750f), ShearModulusG = Psi(125000f), CompressionParallelToGrain = Psi(2510f),
                TensionParallelToGrain = Psi(1555f), MaxPlies = 4, AllowHoles = true,
            };
            public Guid ID { get; } = Guid.NewGuid();
            public string MaterialID => "LVL";
            public string Name => "1-3/4\" x 11-7/8\" LVL";
            public float Cost => 10f;
            public Guid ManufacturersID => Guid.Empty;
            public string Species => "LVL";
            public float MaterialWidth(LengthMeasurementUnit unit) => UnitsAPI.Convert(1.75f, LengthMeasurementUnit.Inches, unit);
            public float MaterialDepth(LengthMeasurementUnit unit) => UnitsAPI.Convert(11.875f, LengthMeasurementUnit.Inches, unit);
            public float Density(DensityMeasurementUnit unit) => UnitsAPI.Convert(36f, DensityMeasurementUnit.PoundsPerFeetCube, unit);
            public IRectangularShapeEWPProperties GetRectangularShapeEWPProperties(DesignStandard designStandard) => values;
            public ILumberProperties GetLumberProperties(DesignStandard designStandard) => values;
        }

        private sealed class Product : IProduct
        {
            public IMaterialInfo MaterialDetails { get; } = new Lvl();
            public int Plies => 1;
            public bool IsRotated => false;
            public float OnCenterSpacing(LengthMeasurementUnit unit) => 0f;
        }

        private sealed class Wall : ISupport
        {
            private readonly float startFeet;
            public Wall(float startFeet, bool split = false)
            {
                this.startFeet = startFeet;
                float[] nodes = split ? new[] { startFeet + 0.5f / 12f, startFeet + (WallInches - 0.5f) / 12f } : new[] { startFeet + WallInches / 24f };
                DefaultNodes = nodes.Select(x => (INode)Node.NewInstance(x, SupportFixity.Pinned, false, LengthMeasurementUnit.Feet)).ToArray();
            }
            public IEnumerable<INode> DefaultNodes { get; private set; }
            public float Start(LengthMeasurementUnit unit) => UnitsAPI.Convert(startFeet, LengthMeasurementUnit.Feet, unit);
            public float End(LengthMeasurementUnit unit) => UnitsAPI.Convert(startFeet + WallInches / 12f, LengthMeasurementUnit.Feet, unit);
            public SupportType Type => SupportType.WallAnalog;
            public SupportCondition Condition => SupportCondition.None;
            public SupportConfigurationType Configuration => SupportConfigurationType.Flush;
            public SupportFixity Fixity => SupportFixity.Pinned;
            public BearingLengthCondition BearingCondition => BearingLengthCondition.Expected;
            public CompressiveStrengthType CompressiveStrength => CompressiveStrengthType.User;
            public SupportMaterialType MaterialType => SupportMaterialType.Unknown;
            public string MaterialTypeDescription => null;
            public bool MaterialStrengthParallel => false;
            public bool SupportStrengthFromMaterial => false;
            public bool DesignOnSupporting => false;
            public bool SeatLengthIsUserDefined => false;
            public string ConnectorManuf => null;
            public string ConnectorName => null;
            public ConnectorInformation Connector => null;
            public float NotchingHeight(LengthMeasurementUnit unit) => 0f;
            public float WallWidth(LengthMeasurementUnit unit) => UnitsAPI.Convert(WallInches, LengthMeasurementUnit.Inches, unit);
            public float Strength(PressureMeasurementUnit unit) => UnitsAPI.Convert(625f, PressureMeasurementUnit.PoundsPerSquareInch, unit);
        }

        private sealed class UniformLoad : IDistributedLoad
        {
            private readonly float plf;
            public UniformLoad(LoadType type, float plf) { LoadType = type; this.plf = plf; }
            public LoadType LoadType { get; }
            public LoadOriginType Origin => LoadOriginType.UserDefined;
            public LoadApplicationDirection Direction => LoadApplicationDirection.Vertical;
            public LoadApplication LoadApplication { get; } = new LoadApplication(MemberLoadLocation.Top);
            public string Source => "Floor";
            public string SourceID => null;
            public string UserLoadNote => null;
            public float Start(LengthMeasurementUnit unit) => 0f;
            public float End(LengthMeasurementUnit unit) => UnitsAPI.Convert(SpanFeet, LengthMeasurementUnit.Feet, unit);
            public float StartMagnitude(ForceMeasurementUnit force, LengthMeasurementUnit length) => PerLength(force, length);
            public float EndMagnitude(ForceMeasurementUnit force, LengthMeasurementUnit length) => PerLength(force, length);
            private float PerLength(ForceMeasurementUnit force, LengthMeasurementUnit length) =>
                UnitsAPI.Convert(plf, ForceMeasurementUnit.Pounds, force) / UnitsAPI.Convert(1f, LengthMeasurementUnit.Feet, length);
        }

        private sealed class Loads : ILoadingContainer
        {
            private readonly IDistributedLoad[] distributed;
            public Loads(params IDistributedLoad[] distributed) { this.distributed = distributed; }
            public IEnumerable<IConcentratedLoad> GetConcentratedLoads() => Enumerable.Empty<IConcentratedLoad>();
            public IEnumerable<IDistributedLoad> GetDistributedLoads() => distributed;
            public IEnumerable<IConcentratedLoad> GetAlternateAxisConcentratedLoads() => Enumerable.Empty<IConcentratedLoad>();
            public IEnumerable<IDistributedLoad> GetAlternateAxisDistributedLoads() => Enumerable.Empty<IDistributedLoad>();
            public IEnumerable<IAxialLoad> GetAxialLoads() => Enumerable.Empty<IAxialLoad>();
            public float DefaultSpacing(LengthMeasurementUnit unit) => 0f;
        }

        private sealed class Braced : IHorizontalBracing
        {
            public bool CustomMemberBracingUsed => false;
            public float UnbracedLengthAtTop(LengthMeasurementUnit unit) => 0f;
            public float UnbracedLengthAtBottom(LengthMeasurementUnit unit) => 0f;
        }

        // The NDS load duration factors.
        private sealed class Durations : ILoadDurationFactors
        {
            public float Dead => 0.9f;
            public float Live => 1f;
            public float Snow => 1.15f;
            public float Wind => 1.6f;
            public float RoofLive => 1.25f;
        }

        // L/360 under live load and L/240 under total load, with no absolute limits.
        private sealed class Criteria : IDeflectionCriteria
        {
            public float SpanLiveLoadRatio => 360f;
            public bool ObserveSpanLiveLoadLimit => false;
            public float SpanLiveLoadLimit(LengthMeasurementUnit unit) => 0f;
            public float SpanTotalLoadRatio => 240f;
            public bool ObserveSpanTotalLoadLimit => false;
            public float SpanTotalLoadLimit(LengthMeasurementUnit unit) => 0f;
            public float CantileverLiveLoadRatio => 360f;
            public bool ObserveCantileverLiveLoadLimit => false;
            public float CantileverLiveLoadLimit(LengthMeasurementUnit unit) => 0f;
            public float CantileverTotalLoadRatio => 240f;
            public bool ObserveCantileverTotalLoadLimit => false;
            public float CantileverTotalLoadLimit(LengthMeasurementUnit unit) => 0f;
        }

        private sealed class Floor : IFloorPerformance
        {
            public BlockingPly Blocking => BlockingPly.NoBlocking;
            public int RowsOfBlocking => 0;
            public StrappingType Strapping => StrappingType.NoStrapping;
            public int RowsOfStrapping => 0;
            public CeilingType Ceiling => CeilingType.NotAttached;
            public float CeilingThickness(LengthMeasurementUnit unit) => 0f;
            public DeckingType Decking => DeckingType.A115;
            public float DeckingThickness(LengthMeasurementUnit unit) => UnitsAPI.Convert(0.75f, LengthMeasurementUnit.Inches, unit);
            public DeckingAttachmentType DeckingAttachment => DeckingAttachmentType.Nail;
            public bool PerpendicularPartitions => false;
            public bool PouredFloor => false;
            public bool Repetitive => false;
            public bool ApplyGarageFloorLoad => false;
            public bool ApplyOfficeSafeLoad => false;
            public bool IsJoistActingAsASupporter => false;
        }

        private sealed class Beam : IHorizontalMemberPayload
        {
            public Guid EntityID { get; } = Guid.NewGuid();
            public string MemberLabel => "B1";
            public string DesignTag => "1";
            public DesignEngineMemberType MemberType { get; set; } = DesignEngineMemberType.FlushBeam;
            public BuildingCodeType BuildingCode { get; set; } = BuildingCodeType.NBCC;
            public DesignMethodology DesignMethod { get; set; } = DesignMethodology.LSD;
            public int BuildingImportance => (int)Importance.I;
            public IRegionalPayloadData RegionalPayloadData => null;
            public ILoadDurationFactors UserDefinedLDFs { get; } = new Durations();
            public IDeflectionCriteria DeflectionCriteria { get; } = new Criteria();
            public PreferredFastener PreferredFastener => PreferredFastener.Nails;
            public PreferredFastenerManufacturer PreferredFastenerManufacturer => PreferredFastenerManufacturer.None;
            public ServiceLevel ServiceLevel => ServiceLevel.DryUse;
            public UsageCategory UsageCategory => UsageCategory.Alpha;
            public ILoadingContainer Loads { get; set; } = new Loads(new UniformLoad(LoadType.Dead, -DeadPlf), new UniformLoad(LoadType.FloorLive, -LivePlf));
            public IEnumerable<ISupport> Supports { get; set; } = new ISupport[] { new Wall(0f), new Wall(SpanFeet - WallInches / 12f) };
            public IProduct DefaultProduct { get; } = new Product();
            public IEnumerable<IProduct> ConsiderList => new[] { DefaultProduct };
            public float Length(LengthMeasurementUnit unit) => UnitsAPI.Convert(SpanFeet, LengthMeasurementUnit.Feet, unit);
            public bool FullySupported => false;
            public bool OverrideCantileverLimitations => false;
            public IHorizontalBracing Bracing { get; } = new Braced();
            public EndCutCondition StartEndCutCondition => EndCutCondition.Square;
            public EndCutCondition EndEndCutCondition => EndCutCondition.Square;
            public IEndCutDetail StartEndCutDetail => null;
            public IEndCutDetail EndEndCutDetail => null;
            public IEnumerable<IHole> Holes => Enumerable.Empty<IHole>();
            public IFloorPerformance Performance { get; } = new Floor();
            public float Slope(AngleMeasurementUnit unit) => 0f;
            public float RollAngle(AngleMeasurementUnit unit) => 0f;
            public IEnumerable<float> SquashBlockLocations(LengthMeasurementUnit unit) => Enumerable.Empty<float>();
            public bool IsClearSpan => false;
            public float ContinuousSpanCVC => 0f;
            public bool IsCSA086_14 => true;
            public float MaxVibrationLimit => 0f;
            public bool IsModelledBeam => false;
            public bool ConsiderMultiplyWidthForBeamStabilityFactor => false;
            public bool ConsiderBeamSecondaryBearingCheckJoist => false;
            public bool ConsiderBeamSecondaryBearingCheckTruss => false;
            public float AllowableCantileverDeflection(LengthMeasurementUnit unit) => 0f;
            public IEnumerable<ISupportedConnection> SupportedConnections => Enumerable.Empty<ISupportedConnection>();
            public IEnumerable<IFastener> PlyToPlyFastenerConsiderList => Enumerable.Empty<IFastener>();
            public bool AvoidLaminationAtHangerLocation => false;
            public int MaxUniqueSolutions => 1;
            public float UseSameSolutionForLoadsWithin(LineLoadMeasurementUnit unit) => 0f;
            public float MinLaminationLength => 0f;
            public bool AutomaticallyUseScrewsForLargerLoads => false;
            public float ForLoadsGreaterThan(LineLoadMeasurementUnit unit) => 0f;
            public bool AutomaticallyUseScrewsForThreeOrMore => false;
        }

        private static MemberDesignSolution Design(Beam beam)
        {
            return ((IMemberDesignEngine)new DesignEngine()).DesignMember(beam);
        }

        // The moment at midspan of the beam under a uniform load w (plf) over its whole length: it
        // spans between the bearing centres, with an overhang of half a wall at each end.
        private static float MidspanMoment(float w)
        {
            float overhang = WallInches / 24f, span = SpanFeet - 2 * overhang;
            return w * (span * span / 8f - overhang * overhang / 2f);
        }

        [Fact]
        public void CsaBeamIsDesignedUnderItsFactoredLoads()
        {
            var beam = new Beam();

            var design = Design(beam);

            // 1.25D + 1.5L governs the moment and the reactions.
            var solution = (HorizontalSpanningSolution)design.ProductDesignSolutions.Single();
            Assert.Same(beam.DefaultProduct, solution.Product);
            var moment = solution.MomentSolutions.Single();
            Assert.Equal("1.25D + 1.5L", moment.ControllingCombination.Name);
            float factored = 1.25f * DeadPlf + 1.5f * LivePlf;
            Assert.Equal(MidspanMoment(factored), moment.DesignMoment(MomentMeasurementUnit.FootPounds), 0);
            Assert.All(solution.SupportSolutions, support => Assert.Equal(factored * SpanFeet / 2f, support.DesignReactionPos(ForceMeasurementUnit.Pounds), 0));
        }

        [Fact]
        public void NdsBeamIsCheckedAgainstItsAllowableStresses()
        {
            var design = Design(new Beam { BuildingCode = BuildingCodeType.IBC2012, DesignMethod = DesignMethodology.ASD });

            // D + L against Fb S (with CD = 1 for live load), and the bearing length R / (Fcp b).
            var solution = (HorizontalSpanningSolution)design.ProductDesignSolutions.Single();
            var moment = solution.MomentSolutions.Single();
            Assert.Equal("D + L", moment.ControllingCombination.Name);
            Assert.Equal(MidspanMoment(DeadPlf + LivePlf), moment.DesignMoment(MomentMeasurementUnit.FootPounds), 0);
            float sectionModulus = 1.75f * 11.875f * 11.875f / 6f;
            Assert.Equal(2600f * sectionModulus / 12f, moment.ControlMoment(MomentMeasurementUnit.FootPounds), 0);
            float reaction = (DeadPlf + LivePlf) * SpanFeet / 2f;
            Assert.All(solution.SupportSolutions, support => Assert.Equal(reaction / (750f * 1.75f), support.BearingLengthRequired(LengthMeasurementUnit.Inches), 2));
        }

        [Fact]
        public void NdsCombinesRoofLiveAndSnowEachAloneWithDead()
        {
            // On a roof beam under the IBC's basic combinations, D + S (snow's CD 1.15 below roof
            // live's 1.25) governs; no combination holds both.
            var beam = new Beam { BuildingCode = BuildingCodeType.IBC2015, DesignMethod = DesignMethodology.ASD, MemberType = DesignEngineMemberType.RoofBeamVertical };
            beam.Loads = new Loads(new UniformLoad(LoadType.Dead, -DeadPlf), new UniformLoad(LoadType.RoofLive, -100f), new UniformLoad(LoadType.Snow, -120f));

            var moment = ((HorizontalSpanningSolution)Design(beam).ProductDesignSolutions.Single()).MomentSolutions.Single();

            Assert.Equal("D + S", moment.ControllingCombination.Name);
            Assert.Equal(MidspanMoment(DeadPlf + 120f), moment.DesignMoment(MomentMeasurementUnit.FootPounds), 0);
        }

        [Fact]
        public void NdsAlternativeCombinationsCheckSnowWithoutFloorLive()
        {
            // The IBC 2012's alternative combinations, on a roof beam that carries no floor live.
            var beam = new Beam { BuildingCode = BuildingCodeType.IBC2012, DesignMethod = DesignMethodology.ASD, MemberType = DesignEngineMemberType.RoofBeamVertical };
            beam.Loads = new Loads(new UniformLoad(LoadType.Dead, -DeadPlf), new UniformLoad(LoadType.Snow, -120f));

            var moment = ((HorizontalSpanningSolution)Design(beam).ProductDesignSolutions.Single()).MomentSolutions.Single();

            Assert.Equal("D + S", moment.ControllingCombination.Name);
        }

        [Fact]
        public void CodeNeitherCsaNorNdsGetsAnEmptySolution()
        {
            var design = Design(new Beam { BuildingCode = BuildingCodeType.Other });

            Assert.Empty(design.ProductDesignSolutions);
        }

        [Fact]
        public void MemberWithoutSupportsIsNotDesigned()
        {
            // (The CSA standard reads the first support before the input is checked.)
            var design = Design(new Beam { BuildingCode = BuildingCodeType.IBC2012, DesignMethod = DesignMethodology.ASD, Supports = new ISupport[0] });

            Assert.Empty(design.ProductDesignSolutions);
            Assert.Equal("The member does not have adequate supports.", Assert.Single(design.Notes).Text);
        }

        // SupportSolutionUtility: a support with two bearing nodes reported its summed reactions
        // once per node. Each load case's upward and downward reactions are summed over the whole
        // wall and listed once, however many nodes the wall bears on.
        [Fact]
        public void ReactionsOfASupportWithTwoNodesAreReportedOnce()
        {
            var farWall = new Wall(SpanFeet - WallInches / 12f, split: true);
            var beam = new Beam { Supports = new ISupport[] { new Wall(0f), farWall } };
            var reactions = Design(beam).Reactions.Where(r => r.Key == farWall).Select(r => (LormeNix.Loading.IModeledReaction)r.Value).ToList();
            Assert.Equal(reactions.Count, reactions.Select(r => new { r.TypeOfLoad, r.Origin, Up = r.Reaction > 0 }).Distinct().Count());
        }
    }
}
