/*
 * Records whether a long bevel exists and, if so, its angle, offset and angle display method, as a
 * sealed settable record with no logic.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class LongBevel
    {
        /// <summary>
        /// Angle and Offset are kept even when Exist is false or null; nothing here clears them.
        /// </summary>
        public bool? Exist { get; set; }

        public float? Angle { get; set; }

        public float? Offset { get; set; }

        public BevelAngleDisplayMethod? BevelAngleDisplayMethod { get; set; }

        public LongBevel() { }

        public LongBevel(bool? exist, float? angle, float? offset, BevelAngleDisplayMethod? bevelAngleDisplayMethod)
        {
            this.Exist = exist;
            this.Angle = angle;
            this.Offset = offset;
            this.BevelAngleDisplayMethod = bevelAngleDisplayMethod;
        }
    }
}
