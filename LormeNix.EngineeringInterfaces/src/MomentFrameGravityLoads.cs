using System;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The gravity loads of a moment frame, which add the beam's axial load and mid-span moment and
    /// the column's shear.
    /// </summary>
    [Serializable]
    public class MomentFrameGravityLoads : MomentFrameLoads
    {
        public float BeamAxial { get; set; }

        public float BeamMomentMid { get; set; }

        public float ColumnShear { get; set; }

        public void CopyFrom(MomentFrameGravityLoads source)
        {
            base.CopyFrom(source);
            BeamAxial = source.BeamAxial;
            BeamMomentMid = source.BeamMomentMid;
            ColumnShear = source.ColumnShear;
        }
    }
}
