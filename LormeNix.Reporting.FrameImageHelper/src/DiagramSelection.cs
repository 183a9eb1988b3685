using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper
{
    public class DiagramSelection
    {
        public DiagramSelection()
        {
        }

        /// <summary>The part of the frame that a diagram shows.</summary>
        public DiagramSelection(DiagramFocus focus, IFrameDimensionInfo frame)
        {
            Focus = focus;
            Frame = frame;
        }

        public int EndJointId { get; set; }
        public DiagramFocus Focus { get; set; }
        public IFrameDimensionInfo Frame { get; set; }
        public int JointId { get; set; }
        public int PartId { get; set; }
        public PlanFocus PlanFocus { get; set; }
        public int PlanLayer { get; set; }
        public int PlateId { get; set; }
        public int StartJointId { get; set; }
    }
}
