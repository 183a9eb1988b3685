/*
 * Holds the fields that plate records share: an id, a label, a joint label, and front and back
 * layer numbers. The copy constructor copies these five values, and Clone returns the copy as
 * IOutputPlateCommon.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputPlateCommon : IOutputPlateCommon
    {
        public OutputPlateCommon()
        {
        }

        /// <summary>
        /// OutputPlateRecord's copy constructor calls this one to copy these common fields.
        /// </summary>
        public OutputPlateCommon(OutputPlateCommon plateCommon)
        {
            this.Id = plateCommon.Id;
            this.Label = plateCommon.Label;
            this.JointLabel = plateCommon.JointLabel;
            this.LayerFront = plateCommon.LayerFront;
            this.LayerBack = plateCommon.LayerBack;
        }

        public long Id { get; set; }
        public string Label { get; set; }
        public string JointLabel { get; set; }
        public int LayerFront { get; set; }
        public int LayerBack { get; set; }

        public IOutputPlateCommon Clone()
        {
            return new OutputPlateCommon(this);
        }
    }
}
