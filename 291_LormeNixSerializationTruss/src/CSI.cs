/*
 * Holds seven optional float values in a plain data object with no logic. It can be built empty or
 * filled all at once by the seven-argument constructor. A missing value stays null rather than
 * zero, and nothing checks or relates the values to each other.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class CSI
    {
        public CSI()
        {
        }

        public CSI(float? fIPAxial, float? fIPBending, float? fIPTotal, float? fOPAxial, float? fOPBending,
                    float? fOPTotal, float? fTau)
        {
            this.fIPAxial = fIPAxial;
            this.fIPBending = fIPBending;
            this.fIPTotal = fIPTotal;
            this.fOPAxial = fOPAxial;
            this.fOPBending = fOPBending;
            this.fOPTotal = fOPTotal;
            this.fTau = fTau;
        }

        public float? fIPAxial { get; set; }

        public float? fIPBending { get; set; }

        public float? fIPTotal { get; set; }

        public float? fOPAxial { get; set; }

        public float? fOPBending { get; set; }

        public float? fOPTotal { get; set; }

       public float? fTau { get; set; }
    }
}
