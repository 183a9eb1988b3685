using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper
{
    public interface IFrameDimensionInfo
    {
        IDesignInfoAnalog AnalogDesignInfo { get; }
        IList<IAnalogFixity> AnalogFixities { get; }
        IList<IAnalogMember> AnalogMembers { get; }
        IList<IAnnotation> Annotations { get; }
        Vector2 Apex { get; }
        IAtticRoomAnnotation AtticRoomAnnotation { get; }
        IList<IAnalogBearing> Bearings { get; }
        IList<IBracing> Braces { get; }
        string BuildVersion { get; }
        ComplianceVersionType ComplianceVersion { get; }
        IList<IHanger> Hangers { get; }
        bool IsSymmetric { get; }
        IList<IJackVariant> JackVariants { get; }
        IList<IJigPoint> JigPoints { get; }
        string JobReference { get; }
        IEnumerable<IJoint> Joints { get; }
        LineEquation2 LeftStub { get; }
        /// <summary>Whether the frame is cut off on the left (its left stub line is set).</summary>
        bool HasLeftStub { get; }
        IList<IMember> Members { get; }
        IList<IMomentConnection> MomentConnections { get; }
        IList<INailCluster> NailClusters { get; }
        IList<IOutline> Outlines { get; }
        IList<IPWAnalogMember> PWAnalogMembers { get; }
        IList<IPWAnalogNode> PWAnalogNodes { get; }
        /// <summary>The file the frame was read from or is written to.</summary>
        string FileName { get; }
        IList<IPanelItem> PanelItems { get; }
        string PathWmfDirectory { get; }
        IList<IPhysicalBearing> PhysicalBearings { get; }
        double PlateLocationTolerance { get; }
        IList<IPlate> Plates { get; }
        IList<IPlywood> Plywood { get; }
        IList<IPosiMember> PosiMembers { get; }
        IList<IPurlinSpacing> PurlinSpacings { get; }
        LineEquation2 RightStub { get; }
        /// <summary>Whether the frame is cut off on the right (its right stub line is set).</summary>
        bool HasRightStub { get; }
        IList<IScabConnection> ScabConnections { get; }
        IList<IScrew> Screws { get; }
        TrussApplicationType TrussApplication { get; }
        double TrussBracing { get; }
        double TrussCC { get; }
        double TrussDBracing { get; }
        bool TrussFlipTrs { get; }
        int TrussGSetDown { get; }
        bool TrussGabEnd { get; }
        string TrussMaster { get; }
        string TrussName { get; }
        int TrussPlies { get; }
        int TrussQuantity { get; }
        double TrussRAngle { get; }
        TrussRotationStatus TrussRStatus { get; }
        string TrussReference { get; }
        double TrussSpan { get; }
        string TrussType { get; }
        double TrussWeight { get; }
        IList<IUserDimension> UserDimensions { get; }
    }
}
