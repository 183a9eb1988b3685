using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Lormenix.Design;
using LormeNix.Analysis;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.Structure.SingleMemberAnalysis;
using LormeNix.Support;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Load cases, load fragments and the stiffness-matrix analysis of a single member (parts 003,
    /// 045). The supports and loads are the caller's (the design engine's payload); small ones are
    /// made here. Lengths are in feet and forces in pounds; the engine takes gravity loads as
    /// negative and gives bearing reactions as positive.
    /// </summary>
    public class MemberLoadAnalysisTests
    {
        public MemberLoadAnalysisTests()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
        }

        private sealed class Support : ISupport
        {
            private readonly float start, end;
            public Support(params INode[] nodes)
            {
                DefaultNodes = nodes;
                start = nodes.First().Location(LengthMeasurementUnit.Feet);
                end = nodes.Last().Location(LengthMeasurementUnit.Feet);
            }
            public IEnumerable<INode> DefaultNodes { get; private set; }
            public float Start(LengthMeasurementUnit unit) { return UnitsAPI.Convert(start, LengthMeasurementUnit.Feet, unit); }
            public float End(LengthMeasurementUnit unit) { return UnitsAPI.Convert(end, LengthMeasurementUnit.Feet, unit); }
            // What a design engine also reads of a bearing; the analysis reads none of it.
            public SupportType Type { get { return SupportType.WallAnalog; } }
            public SupportCondition Condition { get { return SupportCondition.None; } }
            public SupportConfigurationType Configuration { get { return SupportConfigurationType.Flush; } }
            public SupportFixity Fixity { get { return SupportFixity.Pinned; } }
            public BearingLengthCondition BearingCondition { get { return BearingLengthCondition.Expected; } }
            public CompressiveStrengthType CompressiveStrength { get { return CompressiveStrengthType.User; } }
            public SupportMaterialType MaterialType { get { return SupportMaterialType.Unknown; } }
            public string MaterialTypeDescription { get { return null; } }
            public bool MaterialStrengthParallel { get { return false; } }
            public bool SupportStrengthFromMaterial { get { return false; } }
            public bool DesignOnSupporting { get { return false; } }
            public bool SeatLengthIsUserDefined { get { return false; } }
            public string ConnectorManuf { get { return null; } }
            public string ConnectorName { get { return null; } }
            public ConnectorInformation Connector { get { return null; } }
            public float NotchingHeight(LengthMeasurementUnit unit) { return 0f; }
            public float WallWidth(LengthMeasurementUnit unit) { return 0f; }
            public float Strength(PressureMeasurementUnit unit) { return 0f; }
        }

        private static INode At(float location, SupportFixity fixity = SupportFixity.Pinned, bool tiedDown = false)
        {
            return Node.NewInstance(location, fixity, tiedDown, LengthMeasurementUnit.Feet);
        }

        private static ISupport[] Supports(params float[] locations)
        {
            return locations.Select(l => (ISupport)new Support(At(l, SupportFixity.NoneFree))).ToArray();
        }

        private sealed class LineLoad : IDistributedLoad
        {
            private readonly float start, end, startMagnitude, endMagnitude;
            public LineLoad(LoadType type, float start, float end, float startMagnitude, float endMagnitude)
            {
                LoadType = type; this.start = start; this.end = end; this.startMagnitude = startMagnitude; this.endMagnitude = endMagnitude;
            }
            public LoadType LoadType { get; private set; }
            public LoadOriginType Origin { get { return LoadOriginType.Floor; } }
            public LoadApplicationDirection Direction { get { return LoadApplicationDirection.Vertical; } }
            public float Start(LengthMeasurementUnit unit) { return start; }
            public float End(LengthMeasurementUnit unit) { return end; }
            public float StartMagnitude(ForceMeasurementUnit force, LengthMeasurementUnit length) { return startMagnitude; }
            public float EndMagnitude(ForceMeasurementUnit force, LengthMeasurementUnit length) { return endMagnitude; }
            public LoadApplication LoadApplication { get { return null; } }
            public string Source { get { return null; } }
            public string SourceID { get { return null; } }
            public string UserLoadNote { get { return null; } }
        }

        private sealed class PointLoad : IConcentratedLoad
        {
            private readonly float location, magnitude;
            public PointLoad(float location, float magnitude) { this.location = location; this.magnitude = magnitude; }
            public LoadType LoadType { get { return LoadType.Dead; } }
            public LoadOriginType Origin { get { return LoadOriginType.Floor; } }
            public LoadApplicationDirection Direction { get { return LoadApplicationDirection.Vertical; } }
            public float Location(LengthMeasurementUnit unit) { return location; }
            public float Magnitude(ForceMeasurementUnit unit) { return magnitude; }
            public string LoadSourceType { get { return null; } }
            public LoadApplication LoadApplication { get { return null; } }
            public string Source { get { return null; } }
            public string SourceID { get { return null; } }
            public string UserLoadNote { get { return null; } }
        }

        private sealed class Loads : IExtendedLoadingContainer
        {
            private readonly object[] loads;
            public Loads(params object[] loads) { this.loads = loads; }
            public float OfficeSafeLoadMagnitude { get; set; }
            public IEnumerable<IConcentratedLoad> GetConcentratedLoads() { return loads.OfType<IConcentratedLoad>(); }
            public IEnumerable<IDistributedLoad> GetDistributedLoads() { return loads.OfType<IDistributedLoad>(); }
            public IEnumerable<IConcentratedLoad> GetAlternateAxisConcentratedLoads() { return Enumerable.Empty<IConcentratedLoad>(); }
            public IEnumerable<IDistributedLoad> GetAlternateAxisDistributedLoads() { return Enumerable.Empty<IDistributedLoad>(); }
            public IEnumerable<IAxialLoad> GetAxialLoads() { return Enumerable.Empty<IAxialLoad>(); }
            public float DefaultSpacing(LengthMeasurementUnit unit) { return 0f; }
        }

        private static List<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>> Analyse(float length, IEnumerable<ISupport> supports, ILoadingContainer loads,
            out List<IReactionFragment> reactions, out IEnumerable<ISupport> passThru, DesignStandardAnalysisParameters parameters = null)
        {
            IMemberAnalysisEngine engine = new AnalysisEngine();
            return engine.PerformFullAnalysis(length, 0f, supports, loads, 1e6, 1e6, out passThru,
                parameters ?? new DesignStandardAnalysisParameters(false, false, null, false, 1f), out reactions).ToList();
        }

        [Fact]
        public void LoadsSplitIntoNormalAndAxialPartsAndRoofLiveIsLr()
        {
            FragmentUtility.GetVectorMagnitudes(100f, LoadApplicationDirection.Vertical, 0.8f, out float normal, out float axial);
            Assert.Equal(80f, normal, 3);
            Assert.Equal(60f, axial, 3);
            FragmentUtility.GetVectorMagnitudes(100f, LoadApplicationDirection.Normal, 0.8f, out normal, out axial);
            Assert.Equal(new[] { 100f, 0f }, new[] { normal, axial });

            var roofLive = new RoofLiveLoadCaseIdentifier(new LoadSpanPattern(true, false), LoadDirectionSign.NEGATIVE);
            Assert.Equal("Lr", roofLive.NameAbbreviated);
            Assert.Equal("Roof Live", roofLive.NameGeneral);
            Assert.Equal(LoadCase.LiveRoof, roofLive.LoadCase);
        }

        [Fact]
        public void AnUnknownLoadDirectionIsRefused()
        {
            var error = Assert.Throws<Exception>(() => FragmentUtility.GetVectorMagnitudes(100f, (LoadApplicationDirection)7, 1f, out _, out _));
            Assert.Equal("Unhandled LoadApplicationDirection", error.Message);
        }

        [Fact]
        public void TenFootMemberOnTwoSupportsUnder100PlfCarries500PoundsOnEach()
        {
            var parameters = new DesignStandardAnalysisParameters(false, false, null, true, 1f);
            var result = Analyse(10f, new ISupport[] { new Support(At(0)), new Support(At(10)) }, new Loads(new LineLoad(LoadType.Dead, 0, 10, -100, -100)),
                out var reactions, out var passThru, parameters);

            var dead = Assert.Single(result);
            Assert.Equal(LoadType.Dead, dead.LoadIdentifier.LoadType);
            Assert.Equal(new[] { 0f, 10f }, dead.LoadObject.NodeSolutions.Select(n => n.Location));
            Assert.All(dead.LoadObject.NodeSolutions, n => Assert.Equal(500f, n.ForceY, 1));
            Assert.All(reactions, r => Assert.Equal(500f, Assert.Single(r.QrReactions), 1));
            // Shear falls from 500 at one support through 0 at midspan to -500 at the other.
            Assert.Equal(500f, dead.LoadObject.Shear.Y(0f), 1);
            Assert.Equal(0f, dead.LoadObject.Shear.Y(5f), 1);
            Assert.Equal(-500f, dead.LoadObject.Shear.Y(10f), 1);
            Assert.Null(passThru);
        }

        [Fact]
        public void LineLoadsAreClampedOntoTheMemberAndSplitWhereTheyChangeSign()
        {
            var analog = MemberAnalog.NewInstance(10f, 0f, new[] { At(0), At(10) }, LengthMeasurementUnit.Feet, AngleMeasurementUnit.Degrees);
            var loads = new Loads(new LineLoad(LoadType.Dead, 8, 12, -100, -100), new LineLoad(LoadType.Snow, 0, 4, 100, -100));

            var fragments = FragmentUtility.CreateLoadingFragments(loads, analog, false, false, null, null);

            // The 2 ft off the end comes back as a 200 lb point load at the end.
            var dead = fragments.GetValues(LoadFragmentIdentifier.NewLoadFragment(LoadType.Dead, LoadOriginType.Floor));
            var point = Assert.Single(dead.OfType<IConcentratedAnalogLoad>());
            Assert.Equal(new[] { 10f, -200f }, new[] { point.Location, point.MagnitudeNormal });
            var kept = Assert.Single(dead.OfType<IDistributedAnalogLoad>());
            Assert.Equal(new[] { 8f, 10f }, new[] { kept.Start, kept.End });

            // +100 to -100 crosses zero at 2 ft: one piece of each sign.
            var snow = fragments.GetValues(LoadFragmentIdentifier.NewLoadFragment(LoadType.Snow, LoadOriginType.Floor)).Cast<IDistributedAnalogLoad>().ToList();
            Assert.Equal(new[] { 0f, 2f, 2f, 4f }, snow.SelectMany(l => new[] { l.Start, l.End }));
            Assert.Equal(LoadDirectionSign.POSITIVE, snow[0].LoadDirectionSign);
            Assert.Equal(LoadDirectionSign.NEGATIVE, snow[1].LoadDirectionSign);
        }

        [Fact]
        public void RoofMovingLoadsStandAtEachSupportAndHalfAFootInsideIt()
        {
            // A flat 10 ft roof member on end supports: beside each support's load another one
            // 0.5 ft off it, where it still lies on the member.
            var analog = MemberAnalog.NewInstance(10f, 0f, new[] { At(0), At(10) }, LengthMeasurementUnit.Feet, AngleMeasurementUnit.Degrees);

            var fragments = FragmentUtility.CreateLoadingFragments(new Loads { OfficeSafeLoadMagnitude = -300 }, analog, true, true, Supports(0, 10), null);

            var moving = fragments.Keys.Where(k => k.LoadType == LoadType.MovingRoofLoad).SelectMany(k => fragments.GetValues(k)).Cast<IConcentratedAnalogLoad>();
            Assert.Equal(new[] { 0f, 0.5f, 9.5f, 10f }, moving.Select(l => l.Location).Distinct().OrderBy(l => l));
        }

        [Fact]
        public void LiveLoadIsAnalysedSpanBySpanAndASupportPullingDownIsLetGo()
        {
            // Two spans, 10 ft and a short 2 ft end span. Loading the long span alone lifts the
            // far end support, which the span rule lets go of; the long span then bears alone, the
            // member's end staying as a free node.
            var parameters = new DesignStandardAnalysisParameters(false, false, null, false, 1f);
            var result = Analyse(12f, Supports(0, 10, 12), new Loads(new LineLoad(LoadType.FloorLive, 0, 12, -100, -100)), out _, out _, parameters);

            Assert.Equal(2, result.Count);
            var longSpan = result.Single(r => r.LoadObject.NodeSolutions[0].RemovedSupports.Any()).LoadObject.NodeSolutions;
            Assert.Equal(new[] { 0f, 10f, 12f }, longSpan.Select(n => n.Location));
            Assert.Equal(new[] { 500f, 500f, 0f }, longSpan.Select(n => (float)Math.Round(n.ForceY)));
            Assert.Equal(new[] { 2 }, longSpan[0].RemovedSupports);
            Assert.True(parameters.NodeRemoved);

            // A support that is tied down stays and holds the end down.
            var tied = new ISupport[] { new Support(At(0, SupportFixity.NoneFree)), new Support(At(10, SupportFixity.NoneFree)), new Support(At(12, SupportFixity.NoneFree, tiedDown: true)) };
            parameters = new DesignStandardAnalysisParameters(false, false, null, false, 1f);
            result = Analyse(12f, tied, new Loads(new LineLoad(LoadType.FloorLive, 0, 10, -100, -100)), out _, out _, parameters);
            var nodes = Assert.Single(result).LoadObject.NodeSolutions;
            Assert.Equal(3, nodes.Count);
            Assert.True(nodes[2].ForceY < 0);
            Assert.False(parameters.NodeRemoved);
        }

        [Fact]
        public void ASupportPullingDownByLessThanTenPoundsIsKept()
        {
            // The same spans under 1 plf: loading the long span alone pulls the far end support
            // down by about 5 lb, less than the 10 lb at which a support is let go of.
            var parameters = new DesignStandardAnalysisParameters(false, false, null, false, 1f);
            var result = Analyse(12f, Supports(0, 10, 12), new Loads(new LineLoad(LoadType.FloorLive, 0, 12, -1, -1)), out _, out _, parameters);

            Assert.False(parameters.NodeRemoved);
            Assert.Contains(result, r => r.LoadObject.NodeSolutions[2].ForceY < -1f);
        }

        [Fact]
        public void LongSupportIsModelledByItsEndsUnlessItsEndReactionsAreNegative()
        {
            // The long support is first modelled by its end nodes (4 and 10 ft) and the loads
            // combined; an uplift, a negative reaction (ForceY), at either end sends the analysis
            // to all its nodes, else its load passes through.
            var longSupport = new Support(At(4), At(7), At(10));
            var supports = new ISupport[] { new Support(At(0)), longSupport };

            var lifted = Analyse(10f, supports, new Loads(new LineLoad(LoadType.Wind, 0, 10, 50, 50)), out _, out var passThru);
            Assert.Null(passThru);
            Assert.Equal(new[] { 0f, 4f, 7f, 10f }, Assert.Single(lifted).LoadObject.NodeSolutions.Select(n => n.Location));

            var pressed = Analyse(10f, supports, new Loads(new LineLoad(LoadType.Dead, 0, 10, -50, -50)), out _, out passThru);
            Assert.Same(longSupport, Assert.Single(passThru));
            Assert.Equal(new[] { 0f, 4f, 10f }, Assert.Single(pressed).LoadObject.NodeSolutions.Select(n => n.Location));
        }

        [Fact]
        public void ReactionOfAPointLoadOverASupportIsKeptApart()
        {
            // A 1000 lb load 0.5 ft from a support, within the 1 ft member depth: its 950 lb share
            // there is a Q'r reaction; the 50 lb at the far support stays a Qr reaction.
            var parameters = new DesignStandardAnalysisParameters(false, false, null, true, 1f);
            Analyse(10f, new ISupport[] { new Support(At(0)), new Support(At(10)) }, new Loads(new PointLoad(0.5f, -1000)), out var reactions, out _, parameters);

            var near = reactions.Single(r => r.NodeLocation == 0f);
            var far = reactions.Single(r => r.NodeLocation == 10f);
            Assert.Equal(950f, Assert.Single(near.QprimeRReactions), 1);
            Assert.Empty(near.QrReactions);
            Assert.Equal(50f, Assert.Single(far.QrReactions), 1);
        }

        [Fact]
        public void ConsolidatedLoadsHoldInternalUnitsAndSurviveSerialization()
        {
            var details = ConsolidatedLoadDetails.NewInstance(LoadType.Dead, 40f, 60f, -10f, -20f, "{0}", true, ForceMeasurementUnit.Pounds, "note", "name");
            var information = ConsolidatedLoadInformation.NewInstance("Girder", 2f, 4f, "Truss T1", true, new[] { details }, LengthMeasurementUnit.Feet, true, 2f, "Left");

            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, information);
            stream.Position = 0;
            var copy = (ConsolidatedLoadInformation)formatter.Deserialize(stream);

            Assert.Equal(24f, copy.ConsolidatedLoadStart(LengthMeasurementUnit.Inch), 3);
            Assert.Equal(4f, copy.ConsolidatedLoadEnd(LengthMeasurementUnit.Feet), 3);
            Assert.Equal(24f, copy.PSFSpacing(LengthMeasurementUnit.Inch), 3);
            var load = Assert.Single(copy.Loads);
            Assert.Equal(new[] { 40f, 60f, -10f, -20f }, new[] { load.Load(ForceMeasurementUnit.Pound), load.LoadEnd(ForceMeasurementUnit.Pounds), load.NegativeLoad(ForceMeasurementUnit.Pounds), load.NegativeLoadEnd(ForceMeasurementUnit.Pounds) });
            Assert.False(copy.IsNullInstance);
            Assert.True(ConsolidatedLoadInformation.NullInstance().IsNullInstance);
        }
    }
}
