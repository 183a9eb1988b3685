/*
 * Holds lists of mid, start and end moments and forces, shear forces and CSI entries, plus nScabs
 * and a list of members; all are stored exactly as given.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class Scab
    {
        public Scab()
        { }

		/// <summary>
		/// Parameter names match the property names exactly, so this. is needed on every
		/// assignment. The lists' lengths are never compared with one another or with nScabs.
		/// </summary>
		public Scab(List<float> fMidMoment, List<float> fStartMoment, List<float> fEndMoment,
                    List<float> fMidForce, List<float> fStartForce, List<float> fEndForce, List<float> fShearForce,
                    List<CSI> csi, int? nScabs, List<Member> mpArray)
        {
            this.fMidMoment = fMidMoment;
            this.fStartMoment = fStartMoment;
            this.fEndMoment = fEndMoment;
            this.fMidForce = fMidForce;
            this.fStartForce = fStartForce;
            this.fEndForce = fEndForce;
            this.fShearForce = fShearForce;
            this.csi = csi;
            this.nScabs = nScabs;
            this.mpArray = mpArray;
        }

        public List<float> fMidMoment { get; set; }
        public List<float> fStartMoment { get; set; }
        public List<float> fEndMoment { get; set; }
        public List<float> fMidForce { get; set; }
        public List<float> fStartForce { get; set; }
        public List<float> fEndForce { get; set; }
        public List<float> fShearForce { get; set; }
        public List<CSI> csi { get; set; }
        public int? nScabs { get; set; }
        public List<Member> mpArray { get; set; }
    }
}
