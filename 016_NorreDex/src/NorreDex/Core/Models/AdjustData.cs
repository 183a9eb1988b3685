namespace NorreDex.Core.Models
{
    /// <summary>
    /// Limits and adjust factors for down load and uplift over a min to max range; the byte fields
    /// cap those values at 0 to 255.
    /// </summary>
    public class AdjustData
    {
        public byte min;
        public byte max;
        public float dnAdj;
        public float upAdj;
        public short dnMax;
        public short upMax;
        public byte dnMin;
        public byte upMin;

        public AdjustData()
        {

        }

        public AdjustData(byte min, byte max, float dnAdj, float upAdj, short dnMax, short upMax, byte dnMin, byte upMin)
        {
            this.min = min;
            this.max = max;
            this.dnAdj = dnAdj;
            this.upAdj = upAdj;
            this.dnMax = dnMax; // Limit the maximum of DOWN load
            this.upMax = upMax; // Limit the maximum of UPLIFT load
            this.dnMin = dnMin; // Limit the minimum of DOWN load
            this.upMin = upMin; // Limit the minimum of UPLIFT load
        }
    }
}
