/*
 * Holds nine fixed multiplier values for a member. They can only be created through the three
 * internal factory methods, each of which picks one preset set from the material kind and the
 * service condition flags. Every value is exposed through a getter marked for XML output, and no
 * value changes after construction.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    [XmlRepresentable]
    public class CsaServiceConditionFactors
    {
        private readonly double ksb;
        private readonly double ksv;
        private readonly double ksc;
        private readonly double kscp;
        private readonly double kst;
        private readonly double kstp;
        private readonly double kse;
        private readonly double kte;
        private readonly double kto;

        /// <summary>
        /// The constructor is private, so every instance comes from a factory below. Arguments are
        /// positional in field order, so swapping two would silently exchange factors.
        /// </summary>
        private CsaServiceConditionFactors(double ksb, double ksv, double ksc, double kscp, double kst, double kstp, double kse, double kte, double kto)
        {
            this.ksb = ksb;
            this.ksv = ksv;
            this.ksc = ksc;
            this.kscp = kscp;
            this.kst = kst;
            this.kstp = kstp;
            this.kse = kse;
            this.kte = kte;
            this.kto = kto;
        }

        public double Ksb { [XmlElement] get { return ksb; } }

        public double Ksv { [XmlElement] get { return ksv; } }

        public double Ksc { [XmlElement] get { return ksc; } }

        public double Kscp { [XmlElement] get { return kscp; } }

        public double Kst { [XmlElement] get { return kst; } }

        public double Kstp { [XmlElement] get { return kstp; } }

        public double Kse { [XmlElement] get { return kse; } }

        public double Kte { [XmlElement] get { return kte; } }

        public double Kto { [XmlElement] get { return kto; } }

        /// <summary>
        /// Returns all nine factors as 1.0, with no inputs to vary them.
        /// </summary>
        internal static CsaServiceConditionFactors GetEwpFactors()
        {
            return new CsaServiceConditionFactors(1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0);
        }

        internal static CsaServiceConditionFactors GetGlulamFactors(bool isWet)
        {
            // Dry glulam gets the neutral set of all ones. Wet glulam reduces the first seven
            // factors and leaves Kte and Kto at 1.0.
            if (isWet == false)
                return new CsaServiceConditionFactors(1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0);
            return new CsaServiceConditionFactors(0.8f, 0.87f, 0.75, 0.67f, 0.75, 0.85f, 0.9f, 1.0, 1.0);
        }

        /// <summary>
        /// Decision tree. Wet and small members get one reduced set, in which Kte drops to 0.95
        /// only when the member is also treated and incised. Wet members that are not small change
        /// only Ksc (0.91) and Kscp (0.67), and the treated flag is ignored. Dry members stay
        /// neutral except when both treated-and-incised and small, where only Kte drops to 0.9.
        /// </summary>
        internal static CsaServiceConditionFactors GetDimensionalFactors(bool isWet, bool isTreatedAndIncised, bool isSmall)
        {
            if (isWet)
            {
                if (isSmall)
                {
                    if (isTreatedAndIncised)
                        return new CsaServiceConditionFactors(.84f, .96f, .69f, .67f, .84f, 1.0, .94f, .95f, 1.0);
                    else
                        return new CsaServiceConditionFactors(.84f, .96f, .69f, .67f, .84f, 1.0, .94f, 1.0, 1.0);
                }
                else
                    return new CsaServiceConditionFactors(1.0, 1.0, .91f, .67f, 1.0, 1.0, 1.0, 1.0, 1.0);
            }
            else
            {
                if (isTreatedAndIncised && isSmall)
                    return new CsaServiceConditionFactors(1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, .9f, 1.0);
                return new CsaServiceConditionFactors(1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0);
            }
        }
    }
}
