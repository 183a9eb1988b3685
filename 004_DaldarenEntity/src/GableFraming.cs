using System;
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The cantilevered gable framing set, which no part declares (written from part 004's factory
    /// and part 088's gable framing manager and fabricator): the settings, the gable truss and the
    /// truss behind it that its sprockets bear on; its members are its child entities.
    /// </summary>
    [Serializable]
    public partial class GableFraming : AutoFrameEntityBase
    {
        private CantileveredGableFramingProperties properties;
        private IRoofTruss backspanSupport;
        private IRoofTruss gableTruss;

        public GableFraming(CantileveredGableFramingProperties props, IRoofTruss support, IRoofTruss gable)
        {
            properties = new CantileveredGableFramingProperties(props);
            backspanSupport = support;
            gableTruss = gable;
        }

        private GableFraming(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public CantileveredGableFramingProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// The truss the sprockets bear on.
        /// </summary>
        public IRoofTruss BackspanSupport
        {
            get { return backspanSupport; }
        }

        public IRoofTruss GableTruss
        {
            get { return gableTruss; }
        }

        /// <summary>
        /// The lines the support members (sprockets) are cut to: the gable truss's edge at their start
        /// and the backspan support's edge at their end (the sides of <see cref="FabricationPoly"/>).
        /// </summary>
        public EntitySegment SupportMemberStartTrimLine
        {
            get { return EntitySegment.CreateAbsoluteEntitySegment(gableTruss.ReferenceEdge); }
        }

        public EntitySegment SupportMemberEndTrimLine
        {
            get { return EntitySegment.CreateAbsoluteEntitySegment(backspanSupport.ReferenceEdge); }
        }

        /// <summary>
        /// The outline the members are made in, in plan: the gable truss's edge, then the same points
        /// brought square onto the support's edge (points 0 and 3 make the start side).
        /// </summary>
        public PolygonN FabricationPoly
        {
            get
            {
                FPoint g0 = gableTruss.ReferenceEdge[0].Point2D();
                FPoint g1 = gableTruss.ReferenceEdge[1].Point2D();
                LineSeg3D supportEdge = backspanSupport.ReferenceEdge;
                LineEq support = new LineEq(supportEdge[0].Point2D(), supportEdge[1].Point2D());
                return new PolygonN(g0, g1, support.Project(g1), support.Project(g0));
            }
        }

        public override void CalculateHandlePoint()
        {
            HandleLocation = (FPoint)PlanDepthPoint;
        }

        public override PointF PlanDepthPoint
        {
            get { return (PointF)FabricationPoly.Centre(); }
        }

        protected override LineSeg PlanPerspectiveLine
        {
            get { return new LineSeg(gableTruss.ReferenceEdge[0].Point2D(), gableTruss.ReferenceEdge[1].Point2D()); }
        }

        protected override Mask HandleMask => Types.MaskDetail(FamilyType.GableFraming, (Enum)GableFramingSetHandleLineID.GableFramingSetHandle);

        protected override Mask SwitchMask => Types.MaskDetail(FamilyType.GableFraming, (Enum)GableFramingLineID.GableFramingSet);

        protected override string IconName => "TrussFraming.CantileveredGable.ico";

        public override Mask LabelMask => Types.MaskDetail(FamilyType.GableFraming, (Enum)GableFramingLineID.GableFramigSetLabel);

        public override Type LabelSettingsType => typeof(DisplayAutoframeLabelSettings);

        public override string EntityLabelType => Strings.Text(Strings.ID.Cantilevered_Gable_Framing_FriendlyName);

        public override string EntityTypeName => Strings.Text(Strings.ID.Cantilevered_Gable_Framing_FriendlyName);

        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.GableFraming, typeof(GableFramingLineID));
            Types.RegisterEntityEnum(FamilyType.GableFraming, typeof(GableFramingSetHandleLineID));
            return true;
        }
    }
}
