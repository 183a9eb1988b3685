/*
 * Holds four short percentage and cover values for a member. The constructor maps snake_case
 * parameters such as iForce_perc_grip onto PascalCase properties such as IForcePercGrip, and as
 * shorts they can't exceed 32767.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class MemberCover
    {
        public MemberCover() { }

        public MemberCover(short? iForce_perc_grip, short? iForce_perc_steel, short? iCover_perc, short? iCover_csi)
        {
            IForcePercGrip = iForce_perc_grip;
            IForcePercSteel = iForce_perc_steel;
            ICoverPerc = iCover_perc;
            ICoverCsi = iCover_csi;
        }

        public short? IForcePercGrip { get; set; }
        public short? IForcePercSteel { get; set; }
        public short? ICoverPerc { get; set; }
        public short? ICoverCsi { get; set; }
    }
}
