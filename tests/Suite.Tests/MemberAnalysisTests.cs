using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Daldaren.Engineering;
using Daldaren.Engineering.LoadSmoothing;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Xunit;

namespace Suite.Tests
{
    // Part 107: a member's analysis (OIAInterface.Analyze). The member problems are the entities'
    // (not yet in the build), which the program hands to the analysis; the test's members keep
    // their loads, supports and the reactions and status the analysis gives them.
    public class MemberAnalysisTests
    {
        class Reaction
        {
            public float X, Value;
            public LoadCaseComponent LoadType;
            public string Supporter;
        }

        class Support : IMemberConnection
        {
            readonly float begin, end;

            public Support(string name, float begin, float end, float area, bool active = true)
            {
                ConnectingEntityName = name;
                this.begin = begin;
                this.end = end;
                ConnectionArea = area;
                Active = active;
            }

            public MemberRole Role => MemberRole.Supported;
            public bool Active { get; }
            public string ConnectingEntityName { get; set; }
            public Guid ConnectingEntityGuid { get; } = Guid.NewGuid();
            public Guid SupporterGUID => ConnectingEntityGuid;
            public FPoint GetBegPoint() => new FPoint(begin, 0);
            public FPoint GetEndPoint() => new FPoint(end, 0);
            public IStructural Supporter => null;
            public IStructural Supported => null;
            public float ConnectionArea { get; set; }
            public float CombinedArea => ConnectionArea;
            public IReadOnlyCollection<IStructural> CombinedSupports => new IStructural[0];
            public IBearing ActualConnection => null;
            public bool SharedAssociatedConnections(IMemberConnection other) => false;
            public ContactFaceType ConnectingFaceType => ContactFaceType.Bottom;
            public FPoint CombinedBegPoint => GetBegPoint();
            public FPoint CombinedEndPoint => GetEndPoint();
            public void SetBegPoint(FPoint point) => throw new NotSupportedException();
            public void SetEndPoint(FPoint point) => throw new NotSupportedException();
            public float BearingLength => end - begin;
            public bool HangerCondition { get; set; }
            public MemberProblemType ConnectingEntityType => MemberProblemType.MemberProblemTypeNoneFraming;
        }

        // A member 10 long and 1 deep, lying along x.
        class Member : IMemberProblem
        {
            public readonly List<IDistLoad> Loads = new List<IDistLoad>();
            public readonly List<Support> Supports = new List<Support>();
            public readonly List<Reaction> Reactions = new List<Reaction>();

            public IEntity Parent => null;
            public Guid ParentID { get; } = Guid.NewGuid();
            public string Label => "J 1";
            public string DesignTag => string.Empty;
            public string CurrentLevelName => null;
            public MemberProblemType TypeOfMember => MemberProblemType.FloorJoist;
            public int Ply => 1;
            public float CutLength => 10;
            public IMembersLoadingStandardData MembersLoadingStandardData { get; set; }
            public Polygon4 Center2DPoly { get; set; } = new Polygon4(0, 0, 10, 0, 10, 1, 0, 1);
            public Point3D ConversionPoint => new Point3D(0, 0, 0);
            public float ConversionAngle => 0;
            public void SetConversionInfo(Point3D conversionPoint, float conversionAngle) => throw new NotSupportedException();
            public bool IsAnalyzerMember { get; set; } = true;
            public bool IsSetForDesign => false;
            public ProblemStatus Status { get; private set; }
            public void SetStatus(ProblemStatus status) => Status = status;
            public IDistLoad[] GetLoads() => Loads.ToArray();
            public IEnumerable<IDistLoad> GetUserLoads(bool includeInactive) => Enumerable.Empty<IDistLoad>();
            public void AddLoad(IDistLoad load) => Loads.Add(load);
            public void ClearLoadsByOriginType(LoadOrigin origin) => Loads.RemoveAll(l => ((DistLoad)l).Origin == origin);
            public IMemberConnectionBase[] GetSupports() => Supports.ToArray();
            public ContactSurfaceCollection GetCutContactSurfaces() => new ContactSurfaceCollection();

            public ISupportNode[] DetermineAnalysisNodes(bool outputToTrace, out ArrayList combinedNodes, float maximumAllowableSmoothableLoad)
            {
                combinedNodes = new ArrayList();
                return Supports.Where(s => s.Active).Select((s, i) => (ISupportNode)new SupportNode(s.ConnectingEntityName, s.SupporterGUID, i, s.GetBegPoint().X, 0, s.GetEndPoint().X, 0)).ToArray();
            }

            public void UpdateAnalysisNodeToSupportLocation(ISupportNode[] nodes) { }
            public IMemberConnection GetMemberConnectionBySupportNode(ISupportNode node) => Supports[node.IndexOfSupport];
            public void ClearAnalysisReactions() => Reactions.Clear();

            public void AddAnalysisReaction(float x, float y, float value, LoadCaseComponent loadType, string supporterName, Guid supporterGuid)
                => Reactions.Add(new Reaction { X = x, Value = value, LoadType = loadType, Supporter = supporterName });

            public void AddAnalysisReaction(float x, float y, float value, LoadCaseComponent loadType, string supporterName, Guid supporterGuid, short bearingID)
                => AddAnalysisReaction(x, y, value, loadType, supporterName, supporterGuid);

            public void AddAnalysisReaction(float startX, float startY, float startValue, float endX, float endY, float endValue, LoadCaseComponent loadType, string supporterName, Guid supporterGuid)
                => AddAnalysisReaction(startX, startY, 0.5f * (startValue + endValue) * (endX - startX), loadType, supporterName, supporterGuid);

            public void AddAnalysisReaction(float startX, float startY, float startValue, float endX, float endY, float endValue, LoadCaseComponent loadType, string supporterName, Guid supporterGuid, short bearingID)
                => AddAnalysisReaction(startX, startY, startValue, endX, endY, endValue, loadType, supporterName, supporterGuid);

            // What the entities call on their member problem, which the analysis does not.
            public void SetStatusToModeled(bool modeled) => throw new NotSupportedException();
            public void ClearLoadsByLoadSourceID(Guid loadSourceID) => throw new NotSupportedException();
            public Daldaren.ServiceInterfaces.Messages.MessageCollection GetMessages(Daldaren.ServiceInterfaces.Messages.Severity severity) => throw new NotSupportedException();
            public void AddMessage(Daldaren.ServiceInterfaces.Messages.IMessage message) => throw new NotSupportedException();
            public void RemoveMessage(Daldaren.ServiceInterfaces.Messages.IMessage message) => throw new NotSupportedException();
            public void ResetMessages(Daldaren.ServiceInterfaces.Messages.Severity severity) => throw new NotSupportedException();
            public int GetSupportCount() => Supports.Count;
            public void ClearSupports() => Supports.Clear();
            public void AddSupport(IMemberConnectionBase support) => throw new NotSupportedException();
            public void SortAndSetSupports() => throw new NotSupportedException();
            public void SetBearingFixities() => throw new NotSupportedException();
            public System.Xml.XmlDocument CreateXmlDocument() => throw new NotSupportedException();
            public ReportTableCollection SetupReportTables(string id, IMemberReportArgs memberReportArgs) => throw new NotSupportedException();
        }

        class SolidMember : Member, IMemberProblemHorizontalSolid
        {
            public bool MemberFullySupported() => true;
            public System.Collections.ICollection GetDesignHoles() => new object[0];
            public bool LaterallyRestrained => false;
            public bool HangerConditionExists() => false;
            public void AdjustAndAddLoad(IDistLoad load) => throw new NotSupportedException();
            public LormeNix.Support.ISupport CreateSupportWithAnalysisNodesFromMemberConnection(IMemberConnection connection, LormeNix.Engineering.BuildingCode.IBuildingCode buildingCode, Guid manufacturerId, bool debugDump) => throw new NotSupportedException();
            public Lormenix.Design.IDesignSolution Solution { get; set; }
            public void RemoveSupport(IMemberConnectionBase support) => throw new NotSupportedException();
        }

        class WallMember : Member, IMemberProblemWall
        {
            public bool HasMissingSupport => false;
            public List<IWallDesignGroupingWithSolution> DesignGroupings => null;
            public List<IWallDesignGroupingWithSolution> NonDesignGroupings { get; set; }
            public List<LormeNix.ModeledWall.IModeledWallMember> GetMembersFromDesignGroupings() => new List<LormeNix.ModeledWall.IModeledWallMember>();
            public List<IZoneWallLoad> ZoneWallLoads { get; } = new List<IZoneWallLoad>();
            public IDesignUser WallDesigner => null;
            public IDesignUser WallInputBy => null;
        }

        class Behavior : IAnalysisBehavior
        {
            public AnalysisType TrussMethod => AnalysisType.Daldaren;
            public AnalysisType WallMethod => AnalysisType.Integrated;
            public bool LimitDesignToSelectionSet => false;
            public ICollection<IEntity> DesignSelectionSet => new List<IEntity>();
        }

        class Preferences : IDesignPreferences
        {
            public float MaxAllowableSmoothableLoad => 1000;
            public float SystemLoadIgnoranceAllowance => 0;
        }

        class Setup : IEngineeringSetup
        {
            public IDesignPreferences DesignPreferences => new Preferences();
            public IStructureCheckSettings StructureCheckSettings => null;
            public LormeNix.Engineering.BuildingCode.IBuildingCode BuildingCode => null;
            public LormeNix.Engineering.BuildingCode.BuildingCodeSettingRanges BuildingCodeRanges => null;
            public ILoadingStandard LoadingStandard => null;
        }

        // The job portal and its job, as the program hands them in: the engineering setup and the
        // job's entities (none).
        sealed class Portal<T> : RealProxy
        {
            readonly Dictionary<string, object> values;
            Portal(Dictionary<string, object> values) : base(typeof(T)) { this.values = values; }

            public static T Of(Dictionary<string, object> values) => (T)new Portal<T>(values).GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                string name = ((MethodInfo)call.MethodBase).Name.Replace("get_", "");
                return new ReturnMessage(values[name], null, 0, call.LogicalCallContext, call);
            }
        }

        static IJobPortalEx JobPortal()
        {
            IJob job = Portal<IJob>.Of(new Dictionary<string, object> { ["EngineeringSetup"] = new Setup(), ["Entities"] = new EntityCollection() });
            return Portal<IJobPortalEx>.Of(new Dictionary<string, object> { ["Job"] = job });
        }

        static DistLoad Load(float begin, float end, float startX, float endX, LoadOrigin origin = LoadOrigin.Dead)
            => new DistLoad(begin, end, new Point3D(startX, 0, 1), new Point3D(endX, 0, 1), LoadCaseComponent.Dead, origin);

        static Member Joist(LoadOrigin origin)
        {
            var member = new Member();
            member.Supports.Add(new Support("W1", 0, 0.5f, 1));
            member.Supports.Add(new Support("W2", 9.5f, 10, 1));
            member.Loads.Add(Load(40, 40, 0, 10, origin));
            return member;
        }

        [Fact]
        public void AnalyzingAMemberStopsAtTheOutsideAnalyzer()
        {
            Member member = Joist(LoadOrigin.Other);
            string folder = Daldaren.Utilities.TraceFileHelper.GetTraceFilePath;
            string profileFile = System.IO.Path.Combine(folder, "OIA_ABEND_J1-Profile.log"), loadingFile = System.IO.Path.Combine(folder, "OIA_ABEND_J1-Loading.log");
            System.IO.File.Delete(profileFile);

            bool solved = new OIAInterface().Analyze(member, JobPortal(), new Behavior(), true, out AnalysisType executed);

            // The analyzer stand-in refuses the job: the profile and loading sent to it are kept
            // as the abend's trace, and the member gets no reactions and is not solved.
            string[] profile = System.IO.File.ReadAllLines(profileFile), loading = System.IO.File.ReadAllLines(loadingFile);
            Assert.Equal("FL J1 MASTER J1", profile[2]);
            Assert.Equal("2 0 10 0 ", profile[4]);
            Assert.Contains(loading, l => l.StartsWith("0 0 0 0 0 "));
            Assert.False(solved);
            Assert.Equal(AnalysisType.Daldaren, executed);
            Assert.Equal(ProblemStatus.NotSolved, member.Status);
            Assert.Empty(member.Reactions);
        }

        [Fact]
        public void AFloorJoistsDeadOriginLoadsAreNotSentToTheAnalyzer()
        {
            Member member = Joist(LoadOrigin.Dead);

            // With nothing to send, the joist counts as solved, with no reactions.
            Assert.True(new OIAInterface().Analyze(member, JobPortal(), new Behavior(), false, out _));
            Assert.Equal(ProblemStatus.Solved, member.Status);
            Assert.Empty(member.Reactions);
        }

        [Fact]
        public void AMemberOutsideTheAnalyzerSharesItsLoadsByConnectionArea()
        {
            var member = new Member { IsAnalyzerMember = false };
            member.Supports.Add(new Support("W1", 0, 1, 2));
            member.Supports.Add(new Support("W2", 9, 10, 1));
            member.Supports.Add(new Support("Off", 4, 5, 5, active: false));
            member.Loads.Add(Load(100, 200, 0, 2));

            Assert.True(new OIAInterface().Analyze(member, null, new Behavior(), false, out _));

            // The total, 300, goes two thirds and one third by area; the inactive support takes none.
            Assert.Equal(ProblemStatus.Solved, member.Status);
            Assert.Equal(new[] { "W1", "W2" }, member.Reactions.Select(r => r.Supporter));
            Assert.Equal(200, member.Reactions[0].Value, 3);
            Assert.Equal(100, member.Reactions[1].Value, 3);
            Assert.Equal(0.5f, member.Reactions[0].X);
            Assert.All(member.Reactions, r => Assert.Equal(LoadCaseComponent.Dead, r.LoadType));
        }

        [Fact]
        public void AFullySupportedSolidPassesAPointLoadInAGapToTheSupportsEitherSide()
        {
            var member = new SolidMember();
            member.Supports.Add(new Support("W1", 0, 2, 1));
            member.Supports.Add(new Support("W2", 7, 10, 1));
            DistLoad load = Load(50, 50, 6, 6);
            member.Loads.Add(load);

            Assert.True(new OIAInterface().Analyze(member, null, new Behavior(), false, out _));

            // The load at 6 lies between the supports' edges at 2 and 7: the nearer side takes
            // four fifths, at the supports' edges.
            Assert.Equal(ProblemStatus.Solved, member.Status);
            Assert.Equal(2, member.Reactions.Count);
            Reaction near = member.Reactions.Single(r => r.Supporter == "W2"), far = member.Reactions.Single(r => r.Supporter == "W1");
            Assert.Equal(7, near.X);
            Assert.Equal(2, far.X);
            Assert.Equal(load.PointLoadValue, near.Value + far.Value, 3);
            Assert.Equal(0.25f, far.Value / near.Value, 3);
        }

        [Fact]
        public void ALineLoadPassedThroughWithNoActiveSupportGoesNowhere()
        {
            // As a short outlooker blocking whose supports are all inactive: the whole length is a
            // gap with no support on either side, so the load gives no reaction.
            var member = new SolidMember();
            member.Supports.Add(new Support("Off", 0, 10, 1, active: false));
            member.Loads.Add(Load(40, 40, 2, 8));

            Assert.True(new OIAInterface().Analyze(member, null, new Behavior(), false, out _));

            Assert.Equal(ProblemStatus.Solved, member.Status);
            Assert.Empty(member.Reactions);
        }

        [Fact]
        public void AWallWithoutTheWallDesignEngineIsNotSolved()
        {
            var member = new WallMember();
            member.Supports.Add(new Support("F1", 0, 10, 1));
            member.Loads.Add(Load(40, 40, 0, 10));

            Assert.False(new OIAInterface().Analyze(member, null, new Behavior(), false, out _));

            Assert.Equal(ProblemStatus.NotSolved, member.Status);
            Assert.Empty(member.Reactions);
        }
    }
}
