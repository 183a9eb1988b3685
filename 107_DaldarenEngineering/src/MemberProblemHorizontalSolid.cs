using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;
using LormeNix.Foundation.Units;
using LormeNix.Support;

// The member problem of a solid member lying flat (part 087's non-modelled beams and joists, part
// 204's header), which no part holds: its loads, the supports placed on it, its messages and its
// state, in member-local coordinates (x along the member from its start, y up). Written from its
// callers, with the members they call.
namespace Daldaren.Engineering
{
    public class MemberProblemHorizontalSolid : IMemberProblemHorizontalSolid
    {
        private readonly IExposesMemberProblemHorizontalSolid _parent;
        private readonly List<IDistLoad> _loads = new List<IDistLoad>();
        private readonly List<IMemberConnectionBase> _supports = new List<IMemberConnectionBase>();
        private readonly MessageCollection _messages = new MessageCollection();
        private readonly List<DistLoad> _reactions = new List<DistLoad>();

        public MemberProblemHorizontalSolid(IExposesMemberProblemHorizontalSolid parent)
        {
            _parent = parent;
            Status = ProblemStatus.ENGINEER_NOT_RUN;
        }

        public IEntity Parent
        {
            get { return _parent; }
        }

        public Guid ParentID
        {
            get { return _parent is Daldaren.Interfaces.IEntityID id ? id.ID : Guid.Empty; }
        }

        public string Label
        {
            get { return _parent is IMemberReportable reportable ? reportable.MemberProblemLabel : _parent.EntityName; }
        }

        public string DesignTag
        {
            get { return _parent is IDesignTag tag ? tag.DesignTag : string.Empty; }
        }

        public string CurrentLevelName
        {
            get { return null; }
        }

        public MemberProblemType TypeOfMember
        {
            get { return _parent is IMemberReportable reportable ? reportable.MemberProblemType : MemberProblemType.NonModeledBeam; }
        }

        public int Ply
        {
            get { return _parent.Ply; }
        }

        public float CutLength
        {
            get { return _parent.CutLength; }
        }

        public Polygon4 Center2DPoly { get; set; }

        private Point3D conversionPoint = new Point3D(0, 0, 0);
        private float conversionAngle;

        /// <summary>
        /// The member's own coordinates are those of its elevation (no move, no turn) until its
        /// entity sets its frame.
        /// </summary>
        public Point3D ConversionPoint
        {
            get { return conversionPoint; }
        }

        public float ConversionAngle
        {
            get { return conversionAngle; }
        }

        public void SetConversionInfo(Point3D point, float angle)
        {
            conversionPoint = point;
            conversionAngle = angle;
        }

        public bool IsAnalyzerMember
        {
            get { return true; }
        }

        public bool IsSetForDesign
        {
            get { return _parent.SolidDesignMaterial != null; }
        }

        public IMembersLoadingStandardData MembersLoadingStandardData { get; set; }

        public ProblemStatus Status { get; private set; }

        /// <summary>
        /// Whether the analysis model is up to date with the loads and supports.
        /// </summary>
        public bool IsModeled { get; private set; }

        public Daldaren.ServiceInterfaces.SupportCondition TypeOfDesign { get; set; }

        /// <summary>
        /// The design the design engine gave the member, which holds a solution for each product
        /// tried; null until the member is designed.
        /// </summary>
        public Lormenix.Design.MemberDesignSolution DesignSolution { get; set; }

        private Lormenix.Design.IDesignSolution solution;

        /// <summary>
        /// The solution the member is shown with: the one set on it (a wall's header grouping
        /// sets its own), else the design engine's.
        /// </summary>
        public Lormenix.Design.IDesignSolution Solution
        {
            get { return solution ?? DesignSolution; }
            set { solution = value; }
        }

        public void SetStatus(ProblemStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// A problem no longer modelled has no results: its status goes back to not run.
        /// </summary>
        public void SetStatusToModeled(bool modeled)
        {
            IsModeled = modeled;
            if (!modeled)
                Status = ProblemStatus.ENGINEER_NOT_RUN;
        }

        public IDistLoad[] GetLoads()
        {
            return _loads.ToArray();
        }

        public void AddLoad(IDistLoad load)
        {
            _loads.Add(load);
        }

        /// <summary>
        /// Cuts the load to the member's length (a part beyond an end is dropped) and adds it; a
        /// load lying wholly off the member is not added.
        /// </summary>
        public void AdjustAndAddLoad(IDistLoad load)
        {
            float length = _parent.CutLength;
            float start = Math.Max(0f, Math.Min(load.StartLocation.X, load.EndLocation.X));
            float end = Math.Min(length, Math.Max(load.StartLocation.X, load.EndLocation.X));
            if (end < start - Shared.Units.ToleranceDistance)
                return;
            if (!load.IsPointLoad && end - start < Shared.Units.ToleranceDistance)
                return;
            if (start > Math.Min(load.StartLocation.X, load.EndLocation.X) || end < Math.Max(load.StartLocation.X, load.EndLocation.X))
            {
                bool forward = load.StartLocation.X <= load.EndLocation.X;
                load.ResetPosition(new Point3D(forward ? start : end, load.StartLocation.Y, load.StartLocation.Z),
                                   new Point3D(forward ? end : start, load.EndLocation.Y, load.EndLocation.Z));
            }
            _loads.Add(load);
        }

        public void ClearLoadsByOriginType(LoadOrigin origin)
        {
            _loads.RemoveAll(load => load is DistLoad distLoad && distLoad.Origin == origin);
        }

        public void ClearLoadsByLoadSourceID(Guid loadSourceID)
        {
            _loads.RemoveAll(load => load.LoadSourceID == loadSourceID);
        }

        public IEnumerable<IDistLoad> GetUserLoads(bool includeInactive)
        {
            return _loads.Where(load => load is DistLoad distLoad && distLoad.Origin == LoadOrigin.ExternalInput);
        }

        public MessageCollection GetMessages(Severity severity)
        {
            var messages = new MessageCollection();
            messages.AddRange(_messages.Where(message => message.Type.Severity == severity));
            return messages;
        }

        public void AddMessage(IMessage message)
        {
            _messages.Add(message);
        }

        public void RemoveMessage(IMessage message)
        {
            _messages.Remove(message);
        }

        public void ResetMessages(Severity severity)
        {
            _messages.RemoveAll(message => message.Type.Severity == severity);
        }

        public IMemberConnectionBase[] GetSupports()
        {
            return _supports.ToArray();
        }

        public int GetSupportCount()
        {
            return _supports.Count;
        }

        public void AddSupport(IMemberConnectionBase support)
        {
            _supports.Add(support);
            SetStatusToModeled(false);
        }

        public void RemoveSupport(IMemberConnectionBase support)
        {
            if (_supports.Remove(support))
                SetStatusToModeled(false);
        }

        public void ClearSupports()
        {
            _supports.Clear();
            SetStatusToModeled(false);
        }

        public void SortAndSetSupports()
        {
            var sorted = _supports.OrderBy(support => support.GetBegPoint().X).ToList();
            _supports.Clear();
            _supports.AddRange(sorted);
        }

        /// <summary>
        /// The first and last supports along the member are pinned, those between them roll
        /// along it.
        /// </summary>
        public void SetBearingFixities()
        {
            var supports = _supports.OfType<UnlinkedSolidMemberConnection>().OrderBy(support => support.GetBegPoint().X).ToList();
            for (int i = 0; i < supports.Count; i++)
                supports[i].Fixity = i == 0 || i == supports.Count - 1 ? BearingFixity.Pinned : BearingFixity.HorizontalRoller;
        }

        public bool LaterallyRestrained
        {
            get { return _parent is ICustomMemberBracing bracing && bracing.UnbracedTopLength.IsEqual(0f, Shared.Units.ToleranceDistance); }
        }

        public bool HangerConditionExists()
        {
            return _supports.OfType<IMemberConnection>().Any(support => support.Active && support.HangerCondition);
        }

        /// <summary>
        /// Whether the supports cover the member from end to end (joined where they touch).
        /// </summary>
        public bool MemberFullySupported()
        {
            float length = _parent.CutLength;
            float covered = 0f;
            foreach (var support in _supports.Where(s => s.Active).OrderBy(s => s.GetBegPoint().X))
            {
                if (support.GetBegPoint().X > covered + Shared.Units.ToleranceDistance)
                    return false;
                covered = Math.Max(covered, support.GetEndPoint().X);
            }
            return covered >= length - Shared.Units.ToleranceDistance;
        }

        public ICollection GetDesignHoles()
        {
            return new ArrayList();
        }

        public ContactSurfaceCollection GetCutContactSurfaces()
        {
            return new ContactSurfaceCollection();
        }

        /// <summary>
        /// One analysis node at the middle of each active support, in the order along the member.
        /// </summary>
        public ISupportNode[] DetermineAnalysisNodes(bool outputToTrace, out ArrayList combinedNodes, float maximumAllowableSmoothableLoad)
        {
            combinedNodes = new ArrayList();
            var nodes = new List<ISupportNode>();
            for (int i = 0; i < _supports.Count; i++)
            {
                var support = _supports[i];
                if (!support.Active)
                    continue;
                var node = new SupportNode(support.ConnectingEntityName, support.SupporterGUID, i, support.GetBegPoint().X, support.GetBegPoint().Y, support.GetEndPoint().X, support.GetEndPoint().Y);
                if (support is UnlinkedSolidMemberConnection connection)
                    node.Fixity = connection.Fixity;
                nodes.Add(node);
            }
            return nodes.OrderBy(node => node.NodePosition).ToArray();
        }

        public void UpdateAnalysisNodeToSupportLocation(ISupportNode[] nodes)
        {
            foreach (var node in nodes.OfType<SupportNode>())
            {
                var support = _supports[node.IndexOfSupport];
                node.NodePosition = 0.5f * (support.GetBegPoint().X + support.GetEndPoint().X);
            }
        }

        public IMemberConnection GetMemberConnectionBySupportNode(ISupportNode node)
        {
            return node.IndexOfSupport >= 0 && node.IndexOfSupport < _supports.Count ? _supports[node.IndexOfSupport] as IMemberConnection : null;
        }

        public void ClearAnalysisReactions()
        {
            _reactions.Clear();
        }

        public void AddAnalysisReaction(float x, float y, float value, LoadCaseComponent loadType, string supporterName, Guid supporterGuid)
        {
            _reactions.Add(new DistLoad(value, value, new Point3D(x, y, 0), new Point3D(x, y, 0), loadType, LoadOrigin.Bearing, ChordTypes.None, supporterName, false, supporterGuid));
        }

        public void AddAnalysisReaction(float x, float y, float value, LoadCaseComponent loadType, string supporterName, Guid supporterGuid, short bearingID)
        {
            AddAnalysisReaction(x, y, value, loadType, supporterName, supporterGuid);
        }

        public void AddAnalysisReaction(float startX, float startY, float startValue, float endX, float endY, float endValue, LoadCaseComponent loadType, string supporterName, Guid supporterGuid)
        {
            _reactions.Add(new DistLoad(startValue, endValue, new Point3D(startX, startY, 0), new Point3D(endX, endY, 0), loadType, LoadOrigin.Bearing, ChordTypes.None, supporterName, false, supporterGuid));
        }

        public void AddAnalysisReaction(float startX, float startY, float startValue, float endX, float endY, float endValue, LoadCaseComponent loadType, string supporterName, Guid supporterGuid, short bearingID)
        {
            AddAnalysisReaction(startX, startY, startValue, endX, endY, endValue, loadType, supporterName, supporterGuid);
        }

        /// <summary>
        /// The active supports that stand for a member connection.
        /// </summary>
        public List<IMemberConnection> GetSupportMemberConnections(LormeNix.Engineering.BuildingCode.IBuildingCode buildingCode, bool debugDump, Guid manufacturerId, bool active)
        {
            return _supports.OfType<IMemberConnection>().Where(support => !active || support.Active).ToList();
        }

        public ISupport CreateSupportFromMemberConnection(IMemberConnection connection, LormeNix.Engineering.BuildingCode.IBuildingCode buildingCode, Guid manufacturerId, bool active)
        {
            if (active && !connection.Active)
                return null;
            float length = _parent.CutLength;
            float begin = Math.Max(0f, connection.GetBegPoint().X);
            float end = Math.Min(length, connection.GetEndPoint().X);
            if (end < begin)
                return null;
            return new MemberConnectionSupport(connection, begin, end, false);
        }

        /// <summary>
        /// The support of the part of the connection that lies on the member, held at its middle
        /// by one node (pinned or rolling as the connection is set); null when it lies off the member.
        /// </summary>
        public ISupport CreateSupportWithAnalysisNodesFromMemberConnection(IMemberConnection connection, LormeNix.Engineering.BuildingCode.IBuildingCode buildingCode, Guid manufacturerId, bool debugDump)
        {
            var support = CreateSupportFromMemberConnection(connection, buildingCode, manufacturerId, false) as MemberConnectionSupport;
            return support == null ? null : new MemberConnectionSupport(connection, support.Begin, support.End, true);
        }

        /// <summary>
        /// The selected product's design: the solution of the member's material, with its plies.
        /// </summary>
        public Lormenix.Design.IProductDesignSolution FindSelectedProductDesignSolution()
        {
            if (DesignSolution == null || _parent.SolidDesignMaterial == null)
                return null;
            return DesignSolution.ProductDesignSolutions.FirstOrDefault(solution => solution.Product != null
                && solution.Product.MaterialDetails.ID == _parent.SolidDesignMaterial.SelectedInventoryMaterial.ID
                && solution.Product.Plies == Ply);
        }

        public XmlDocument CreateXmlDocument()
        {
            var document = new XmlDocument();
            var root = document.CreateElement("MemberProblem");
            root.SetAttribute("Label", Label);
            root.SetAttribute("Type", TypeOfMember.ToString());
            root.SetAttribute("Ply", Ply.ToString(CultureInfo.InvariantCulture));
            root.SetAttribute("Status", Status.ToString());
            document.AppendChild(root);
            foreach (var support in _supports)
            {
                var element = document.CreateElement("Support");
                element.SetAttribute("Name", support.ConnectingEntityName ?? string.Empty);
                element.SetAttribute("Begin", support.GetBegPoint().X.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("End", support.GetEndPoint().X.ToString(CultureInfo.InvariantCulture));
                root.AppendChild(element);
            }
            foreach (var load in _loads.OfType<DistLoad>())
            {
                var element = document.CreateElement("Load");
                element.SetAttribute("Case", load.TypeOfLoad.ToString());
                element.SetAttribute("Start", load.StartLocation.X.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("End", load.EndLocation.X.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("BegMagnitude", load.BegMagnitude.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("EndMagnitude", load.EndMagnitude.ToString(CultureInfo.InvariantCulture));
                root.AppendChild(element);
            }
            return document;
        }

        /// <summary>
        /// The member's own report tables: none until a design gives it results.
        /// </summary>
        public ReportTableCollection SetupReportTables(string id, IMemberReportArgs memberReportArgs)
        {
            return new ReportTableCollection();
        }
    }
}
