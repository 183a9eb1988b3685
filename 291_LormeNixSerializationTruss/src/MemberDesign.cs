/*
 * Bundles a member's bending and shear design results as two independent lists. Nothing pairs a
 * bending entry with a shear entry by index or by load case number, and either list may be null.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class MemberDesign
    {
        public MemberDesign()
        {
        }
        public MemberDesign(System.Collections.Generic.List<MemberLCBendingDesign> bendingDesignList, System.Collections.Generic.List<MemberLCShearDesign> shearDesignList)
        {
            BendingDesignList = bendingDesignList;
            ShearDesignList = shearDesignList;
        }

        public System.Collections.Generic.List<MemberLCBendingDesign> BendingDesignList { get; set; }
        public System.Collections.Generic.List<MemberLCShearDesign> ShearDesignList { get; set; }
    }
}
