/*
 * Holds seven material property values as nullable floats, copied from the constructor unchanged
 * with no unit conversion or range check.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class MatlProp
    {
        public MatlProp()
        {
        }

        /// <summary>
        /// Six parameters share their property names exactly, so this. is needed to assign the
        /// property instead of the parameter to itself; ModOfRigidity differs in case and needs no
        /// prefix.
        /// </summary>
        public MatlProp(float? rElMod, float? rElModBend, float? rEbasic, float? rEdefln, float? rSlipCoef, float? rCreepCoef, float? modOfRigidity)
        {
            this.rElMod = rElMod;
            this.rElModBend = rElModBend;
            this.rEbasic = rEbasic;
            this.rEdefln = rEdefln;
            this.rSlipCoef = rSlipCoef;
            this.rCreepCoef = rCreepCoef;
            ModOfRigidity = modOfRigidity;
        }

        public float? rElMod { get; set; }
        public float? rElModBend { get; set; }
        public float? rEbasic { get; set; }
        public float? rEdefln { get; set; }
        public float? rSlipCoef { get; set; }
        public float? rCreepCoef { get; set; }
        public float? ModOfRigidity { get; set; }
    }
}
