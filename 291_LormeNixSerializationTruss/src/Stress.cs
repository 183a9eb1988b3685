/*
 * Carries ten nullable float values for a splice or joint: metal and grip CSI values, axial, shear
 * and moment capacities, and Fgrip, Fshear, Fother, FJSI and FJSI_QF1. No value is derived from
 * another here, so any relation between a capacity and its CSI must be kept by whatever fills the
 * object.
 */
#nullable enable
namespace LormeNix.Serialization.Truss
{
    public sealed class Stress
    {
        public Stress()
        {
        }

        /// <summary>
        /// All parameters are float? and follow the property order, so swapped positional arguments
        /// compile without warning.
        /// </summary>
        public Stress(
            float? spliceMetalCSI,
            float? spliceGripCSI,
            float? spliceAxialCapacity,
            float? spliceShearCapacity,
            float? spliceMomentCapacity,
            float? fgrip,
            float? fshear,
            float? fother,
            float? fJSI,
            float? fJSI_QF1)
        {
            SpliceMetalCSI = spliceMetalCSI;
            SpliceGripCSI = spliceGripCSI;
            SpliceAxialCapacity = spliceAxialCapacity;
            SpliceShearCapacity = spliceShearCapacity;
            SpliceMomentCapacity = spliceMomentCapacity;
            Fgrip = fgrip;
            Fshear = fshear;
            Fother = fother;
            FJSI = fJSI;
            FJSI_QF1 = fJSI_QF1;
        }

        public float? SpliceMetalCSI { get; set; }
        public float? SpliceGripCSI { get; set; }
        public float? SpliceAxialCapacity { get; set; }
        public float? SpliceShearCapacity { get; set; }
        public float? SpliceMomentCapacity { get; set; }
        public float? Fgrip { get; set; }
        public float? Fshear { get; set; }
        public float? Fother { get; set; }
        public float? FJSI { get; set; }
        public float? FJSI_QF1 { get; set; }
    }
}
