using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The frame of a plate QC joint blowup: a copy of the frame moved so that the plate (the
    /// plate whose joint is the plate id) or, without one, the joint sits at the origin.
    /// </summary>
    public static class FrameDimensionInfoHelper
    {
        /// <summary>
        /// Gives the frame itself when it holds neither the plate nor the joint. The members',
        /// plates' and joints' positions of the copy are moved; every other value is the frame's.
        /// </summary>
        public static IFrameDimensionInfo TransformForJointBlowup(IFrameDimensionInfo frame, int jointId, int plateId)
        {
            IPlate plate = frame.Plates?.FirstOrDefault(p => p.PlateJoint == plateId);
            IJoint joint = frame.Joints?.FirstOrDefault(j => j.Id == jointId);
            if (plate == null && joint == null)
            {
                return frame;
            }

            return new MovedFrame(frame, -(plate != null ? plate.PlateReference : joint.Centre));
        }

        private sealed class MovedFrame : IFrameDimensionInfo
        {
            private readonly IFrameDimensionInfo _frame;
            private readonly IList<IMember> _members;
            private readonly IList<IPlate> _plates;
            private readonly IList<IJoint> _joints;

            public MovedFrame(IFrameDimensionInfo frame, Vector2 offset)
            {
                _frame = frame;
                _members = frame.Members?.Select(m => (IMember)new MovedMember(m, offset)).ToList();
                _plates = frame.Plates?.Select(p => (IPlate)new MovedPlate(p, offset)).ToList();
                _joints = frame.Joints?.Select(j => (IJoint)new MovedJoint(j, offset)).ToList();
            }

            public IDesignInfoAnalog AnalogDesignInfo => _frame.AnalogDesignInfo;
            public IList<IAnalogFixity> AnalogFixities => _frame.AnalogFixities;
            public IList<IAnalogMember> AnalogMembers => _frame.AnalogMembers;
            public IList<IAnnotation> Annotations => _frame.Annotations;
            public Vector2 Apex => _frame.Apex;
            public string FileName => _frame.FileName;
            public IAtticRoomAnnotation AtticRoomAnnotation => _frame.AtticRoomAnnotation;
            public IList<IAnalogBearing> Bearings => _frame.Bearings;
            public IList<IBracing> Braces => _frame.Braces;
            public string BuildVersion => _frame.BuildVersion;
            public ComplianceVersionType ComplianceVersion => _frame.ComplianceVersion;
            public IList<IHanger> Hangers => _frame.Hangers;
            public bool IsSymmetric => _frame.IsSymmetric;
            public IList<IJackVariant> JackVariants => _frame.JackVariants;
            public IList<IJigPoint> JigPoints => _frame.JigPoints;
            public string JobReference => _frame.JobReference;
            public IEnumerable<IJoint> Joints => _joints;
            public LineEquation2 LeftStub => _frame.LeftStub;
            public bool HasLeftStub => _frame.HasLeftStub;
            public IList<IMember> Members => _members;
            public IList<IMomentConnection> MomentConnections => _frame.MomentConnections;
            public IList<INailCluster> NailClusters => _frame.NailClusters;
            public IList<IOutline> Outlines => _frame.Outlines;
            public IList<IPWAnalogMember> PWAnalogMembers => _frame.PWAnalogMembers;
            public IList<IPWAnalogNode> PWAnalogNodes => _frame.PWAnalogNodes;
            public IList<IPanelItem> PanelItems => _frame.PanelItems;
            public string PathWmfDirectory => _frame.PathWmfDirectory;
            public IList<IPhysicalBearing> PhysicalBearings => _frame.PhysicalBearings;
            public double PlateLocationTolerance => _frame.PlateLocationTolerance;
            public IList<IPlate> Plates => _plates;
            public IList<IPlywood> Plywood => _frame.Plywood;
            public IList<IPosiMember> PosiMembers => _frame.PosiMembers;
            public IList<IPurlinSpacing> PurlinSpacings => _frame.PurlinSpacings;
            public LineEquation2 RightStub => _frame.RightStub;
            public bool HasRightStub => _frame.HasRightStub;
            public IList<IScabConnection> ScabConnections => _frame.ScabConnections;
            public IList<IScrew> Screws => _frame.Screws;
            public TrussApplicationType TrussApplication => _frame.TrussApplication;
            public double TrussBracing => _frame.TrussBracing;
            public double TrussCC => _frame.TrussCC;
            public double TrussDBracing => _frame.TrussDBracing;
            public bool TrussFlipTrs => _frame.TrussFlipTrs;
            public int TrussGSetDown => _frame.TrussGSetDown;
            public bool TrussGabEnd => _frame.TrussGabEnd;
            public string TrussMaster => _frame.TrussMaster;
            public string TrussName => _frame.TrussName;
            public int TrussPlies => _frame.TrussPlies;
            public int TrussQuantity => _frame.TrussQuantity;
            public double TrussRAngle => _frame.TrussRAngle;
            public TrussRotationStatus TrussRStatus => _frame.TrussRStatus;
            public string TrussReference => _frame.TrussReference;
            public double TrussSpan => _frame.TrussSpan;
            public string TrussType => _frame.TrussType;
            public double TrussWeight => _frame.TrussWeight;
            public IList<IUserDimension> UserDimensions => _frame.UserDimensions;
        }

        private sealed class MovedMember : IMember
        {
            private readonly IMember _inner;
            private readonly Vector2 _offset;

            public MovedMember(IMember inner, Vector2 offset)
            {
                _inner = inner;
                _offset = offset;
            }

            public int End0Points => _inner.End0Points;
            public int EndJoint => _inner.EndJoint;
            public string ExternalLabel => _inner.ExternalLabel;
            public bool HasOddDepth => _inner.HasOddDepth;
            public bool HasOddWidth => _inner.HasOddWidth;
            public string InternalLabel => _inner.InternalLabel;
            public bool IsStacked => _inner.IsStacked;
            public int Layer => _inner.Layer;
            public LineSegment2 LeftBevel => _inner.LeftBevel;
            public string Master => _inner.Master;
            public IMemberMaterial Material => _inner.Material;
            public string MaterialGrade => _inner.MaterialGrade;
            public CutMemberType MemberType => _inner.MemberType;
            public OutputMaterialType OutputMaterial => _inner.OutputMaterial;
            public int PartId => _inner.PartId;
            public string PartLabel => _inner.PartLabel;
            public Vector2Collection Points => _inner.Points?.TranslateTo(_offset);
            public IEnumerable<IReduction> Reductions => _inner.Reductions;
            public LineSegment2 RightBevel => _inner.RightBevel;
            public string Size => _inner.Size;
            public int StartJoint => _inner.StartJoint;
        }

        private sealed class MovedPlate : IPlate
        {
            private readonly IPlate _inner;
            private readonly Vector2 _offset;

            public MovedPlate(IPlate inner, Vector2 offset)
            {
                _inner = inner;
                _offset = offset;
            }

            public string Description => _inner.Description;
            public Vector2Collection HighestCsiLinePoints => _inner.HighestCsiLinePoints?.TranslateTo(_offset);
            public bool IsFlatJoint => _inner.IsFlatJoint;
            public bool IsStructural => _inner.IsStructural;
            public int JointId => _inner.JointId;
            public string Name => _inner.Name;
            public Vector2Collection OffsetPoints => _inner.OffsetPoints?.TranslateTo(_offset);
            public int PlateJoint => _inner.PlateJoint;
            public Vector2 PlateReference => _inner.PlateReference + _offset;
            public Vector2Collection Points => _inner.Points?.TranslateTo(_offset);
            public string Type => _inner.Type;
        }

        private sealed class MovedJoint : IJoint
        {
            private readonly IJoint _inner;
            private readonly Vector2 _offset;

            public MovedJoint(IJoint inner, Vector2 offset)
            {
                _inner = inner;
                _offset = offset;
            }

            public Vector2 Centre => _inner.Centre + _offset;
            public ICollection<string> Descriptions => _inner.Descriptions;
            public int Id => _inner.Id;
            public ICollection<int> MemberEnds => _inner.MemberEnds;
            public Vector2 ReferencePoint => _inner.ReferencePoint + _offset;
        }
    }
}
