using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    /// <summary>
    /// A frame that holds nothing of its own: a derived frame (a sample frame of the member image
    /// preview, the management pieces' adapter) gives the parts it has, and the others read as none
    /// (empty lists, no text, zero).
    /// </summary>
    public abstract class BaseFrameDimensionInfo : IFrameDimensionInfo
    {
        /// <summary>The file the frame was read from or is written to.</summary>
        public virtual string FileName => string.Empty;

        public virtual IDesignInfoAnalog AnalogDesignInfo => default(IDesignInfoAnalog);

        public virtual IList<IAnalogFixity> AnalogFixities => new List<IAnalogFixity>();

        public virtual IList<IAnalogMember> AnalogMembers => new List<IAnalogMember>();

        public virtual IList<IAnnotation> Annotations => new List<IAnnotation>();

        public virtual Vector2 Apex => default(Vector2);

        public virtual IAtticRoomAnnotation AtticRoomAnnotation => default(IAtticRoomAnnotation);

        public virtual IList<IAnalogBearing> Bearings => new List<IAnalogBearing>();

        public virtual IList<IBracing> Braces => new List<IBracing>();

        public virtual string BuildVersion => string.Empty;

        public virtual ComplianceVersionType ComplianceVersion => default(ComplianceVersionType);

        public virtual IList<IHanger> Hangers => new List<IHanger>();

        public virtual bool IsSymmetric => default(bool);

        public virtual IList<IJackVariant> JackVariants => new List<IJackVariant>();

        public virtual IList<IJigPoint> JigPoints => new List<IJigPoint>();

        public virtual string JobReference => string.Empty;

        public virtual IEnumerable<IJoint> Joints => Enumerable.Empty<IJoint>();

        public virtual LineEquation2 LeftStub => default(LineEquation2);

        public bool HasLeftStub => LeftStub.IsInitialised;

        public virtual IEnumerable<IMember> Members => Enumerable.Empty<IMember>();

        IList<IMember> IFrameDimensionInfo.Members => Members.ToList();

        public virtual IList<IMomentConnection> MomentConnections => new List<IMomentConnection>();

        public virtual IList<INailCluster> NailClusters => new List<INailCluster>();

        public virtual IList<IOutline> Outlines => new List<IOutline>();

        public virtual IList<IPWAnalogMember> PWAnalogMembers => new List<IPWAnalogMember>();

        public virtual IList<IPWAnalogNode> PWAnalogNodes => new List<IPWAnalogNode>();

        public virtual IList<IPanelItem> PanelItems => new List<IPanelItem>();

        public virtual string PathWmfDirectory => string.Empty;

        public virtual IEnumerable<IPhysicalBearing> PhysicalBearings => Enumerable.Empty<IPhysicalBearing>();

        IList<IPhysicalBearing> IFrameDimensionInfo.PhysicalBearings => PhysicalBearings.ToList();

        public virtual double PlateLocationTolerance => default(double);

        public virtual IEnumerable<IPlate> Plates => Enumerable.Empty<IPlate>();

        IList<IPlate> IFrameDimensionInfo.Plates => Plates.ToList();

        public virtual IList<IPlywood> Plywood => new List<IPlywood>();

        public virtual IList<IPosiMember> PosiMembers => new List<IPosiMember>();

        public virtual IList<IPurlinSpacing> PurlinSpacings => new List<IPurlinSpacing>();

        public virtual LineEquation2 RightStub => default(LineEquation2);

        public bool HasRightStub => RightStub.IsInitialised;

        public virtual IList<IScabConnection> ScabConnections => new List<IScabConnection>();

        public virtual IList<IScrew> Screws => new List<IScrew>();

        public virtual TrussApplicationType TrussApplication => default(TrussApplicationType);

        public virtual double TrussBracing => default(double);

        public virtual double TrussCC => default(double);

        public virtual double TrussDBracing => default(double);

        public virtual bool TrussFlipTrs => default(bool);

        public virtual int TrussGSetDown => default(int);

        public virtual bool TrussGabEnd => default(bool);

        public virtual string TrussMaster => string.Empty;

        public virtual string TrussName => string.Empty;

        public virtual int TrussPlies => default(int);

        public virtual int TrussQuantity => default(int);

        public virtual double TrussRAngle => default(double);

        public virtual TrussRotationStatus TrussRStatus => default(TrussRotationStatus);

        public virtual string TrussReference => string.Empty;

        public virtual double TrussSpan => default(double);

        public virtual string TrussType => string.Empty;

        public virtual double TrussWeight => default(double);

        public virtual IList<IUserDimension> UserDimensions => new List<IUserDimension>();
    }
}
