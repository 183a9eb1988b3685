/*
 * Records seven failure flags for a member, one per named check. Each is a nullable bool, so a
 * check can be true, false or unset, and no flag is derived from another.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class MbrFailFlags
    {
        public MbrFailFlags() { }

        /// <summary>
        /// Every parameter shares its property's name, so each assignment needs this. to avoid
        /// assigning the parameter to itself.
        /// </summary>
        public MbrFailFlags(bool? bCSI, bool? bIPBukl, bool? bOPBukl, bool? bBearing, bool? bBearingMbr, bool? bShear, bool? bTurboWeb)
        {
            this.bCSI = bCSI;
            this.bIPBukl = bIPBukl;
            this.bOPBukl = bOPBukl;
            this.bBearing = bBearing;
            this.bBearingMbr = bBearingMbr;
            this.bShear = bShear;
            this.bTurboWeb = bTurboWeb;
        }

        public bool? bCSI { get; set; }
        public bool? bIPBukl { get; set; }
        public bool? bOPBukl { get; set; }
        public bool? bBearing { get; set; }
        public bool? bBearingMbr { get; set; }
        public bool? bShear { get; set; }
        public bool? bTurboWeb { get; set; }
    }
}
