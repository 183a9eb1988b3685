using System;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The design loads of a moment frame's beam, column and panel zone for one load kind.
    /// </summary>
    [Serializable]
    public class MomentFrameLoads
    {
        public float BeamShear { get; set; }

        public float BeamMomentEnd { get; set; }

        public float ColumnAxial { get; set; }

        public float ColumnMomentTop { get; set; }

        public float ColumnMomentBot { get; set; }

        public float PanelZoneMomentTop { get; set; }

        public float PanelZoneMomentBot { get; set; }

        public float Drift20k { get; set; }

        public void CopyFrom(MomentFrameLoads source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            BeamShear = source.BeamShear;
            BeamMomentEnd = source.BeamMomentEnd;
            ColumnAxial = source.ColumnAxial;
            ColumnMomentTop = source.ColumnMomentTop;
            ColumnMomentBot = source.ColumnMomentBot;
            PanelZoneMomentTop = source.PanelZoneMomentTop;
            PanelZoneMomentBot = source.PanelZoneMomentBot;
            Drift20k = source.Drift20k;
        }
    }
}
