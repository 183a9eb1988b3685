using System;
using System.Collections.Generic;
using System.Linq;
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
    /// The diagonal bracing of a gable end truss, which no part declares (written from part 088's gable end
    /// bracing helper, fabricator and label generator, and its gable framing manager, which manages it
    /// beside the cantilevered gable framing): the gable truss, whose settings say how it is braced; the
    /// runners and braces are its child entities. It takes the gable framing family's lines.
    /// </summary>
    [Serializable]
    public class GableEndBracing : AutoFrameEntityBase, IEntityLabelGableFraming
    {
        private RoofTrussEntity gableTruss;

        public GableEndBracing(IRoofTruss gableTruss)
        {
            this.gableTruss = (RoofTrussEntity)gableTruss;
        }

        private GableEndBracing(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// The gable truss braced (its settings hold the bracing's options).
        /// </summary>
        public RoofTrussEntity GableTruss
        {
            get { return gableTruss; }
        }

        /// <summary>
        /// Whether the bracing must be made again (its truss or settings changed).
        /// </summary>
        public bool MemberNeedsRebuild { get; set; }

        /// <summary>
        /// Lets all the runners and braces go.
        /// </summary>
        public void ClearBracingMembers()
        {
            foreach (IEntity member in new List<IEntity>(Entities.Cast<IEntity>()))
            {
                RemoveEntity(member);
            }
        }

        /// <summary>
        /// Places the handle (at the middle of the gable truss in plan).
        /// </summary>
        public void CalculateHandleLocation()
        {
            CalculateHandlePoint();
        }

        public override void CalculateHandlePoint()
        {
            HandleLocation = (FPoint)PlanDepthPoint;
        }

        public override PointF PlanDepthPoint
        {
            get { return (PointF)PlanPerspectiveLine.MidPoint; }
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

        public override string EntityLabelType => Strings.Text(Strings.ID.STRID_GABLE_BRACING_LBL);

        public override string EntityTypeName => Strings.Text(Strings.ID.STRID_GABLE_BRACING_LBL);

        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.GableFraming, typeof(GableFramingLineID));
            Types.RegisterEntityEnum(FamilyType.GableFraming, typeof(GableFramingSetHandleLineID));
            return true;
        }
    }
}
