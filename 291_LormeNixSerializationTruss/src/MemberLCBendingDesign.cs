/*
 * Records one load case's bending design values for a member: its LoadCaseNumber, a series of
 * intermediate values stored under their short names, the resulting BendingCSI, and the plate
 * centre and angle. Nothing is computed here; each value is stored exactly as passed.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class MemberLCBendingDesign
    {
        public MemberLCBendingDesign()
        {
        }

        public MemberLCBendingDesign(int? loadCaseNumber, float? reaction, float? lp, float? d, float? lu, float? k, float? luOverd, float? le, float? s, float? mECB, float? fbECB, float? km, float? cr, float? crm, float? cT, float? eminPrime, float? fbE, float? fbStar, float? fbPrime, float? bendingCSI, Point2D plateCenter, float? plateAngle)
        {
            LoadCaseNumber = loadCaseNumber;
            Reaction = reaction;
            Lp = lp;
            // d, k and fbECB need this. because those parameter names equal the property names
            // exactly; the others differ in case (lp and Lp, for example), so they don't.
            this.d = d;
            Lu = lu;
            this.k = k;
            LuOverd = luOverd;
            Le = le;
            S = s;
            MECB = mECB;
            this.fbECB = fbECB;
            Km = km;
            Cr = cr;
            Crm = crm;
            CT = cT;
            EminPrime = eminPrime;
            FbE = fbE;
            FbStar = fbStar;
            FbPrime = fbPrime;
            BendingCSI = bendingCSI;
            PlateCenter = plateCenter;
            PlateAngle = plateAngle;
        }

        /// <summary>
        /// Ties the entry to a load case by number only; nothing checks it against any LoadCase.
        /// </summary>
        public int? LoadCaseNumber { get; set; }
        public float? Reaction { get; set; }
        public float? Lp { get; set; }
        public float? d { get; set; }
        public float? Lu { get; set; }
        public float? k { get; set; }
        /// <summary>
        /// Stored, not computed from Lu and d, so it need not equal Lu / d: with Lu 48 and d 3.5 it
        /// holds about 13.71 only if the caller put that value in.
        /// </summary>
        public float? LuOverd { get; set; }
        public float? Le { get; set; }
        public float? S { get; set; }
        public float? MECB { get; set; }
        public float? fbECB { get; set; }
        public float? Km { get; set; }
        public float? Cr { get; set; }
        public float? Crm { get; set; }
        public float? CT { get; set; }
        public float? EminPrime { get; set; }
        public float? FbE { get; set; }
        public float? FbStar { get; set; }
        public float? FbPrime { get; set; }
        public float? BendingCSI { get; set; }
        public Point2D PlateCenter { get; set; }
        public float? PlateAngle { get; set; }
    }
}
