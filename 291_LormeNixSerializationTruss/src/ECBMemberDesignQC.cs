namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Groups the bending and shear design results of a member
    /// </summary>
    public sealed class ECBMemberDesignQC
    {
        #region Constructors
        /// <summary>
        /// Empty constructor
        /// </summary>
        public ECBMemberDesignQC()
        {
        }

        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        /// <param name="bendingDesign"></param>
        /// <param name="shearDesign"></param>
        public ECBMemberDesignQC(MemberLCBendingDesign bendingDesign, MemberLCShearDesign shearDesign)
        {
            // Either design may be null when only bending or only shear results are available for
            // the member.
            this.BendingDesign = bendingDesign;
            this.ShearDesign = shearDesign;
        }
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// Gets or sets the bending design
        /// </summary>
        public MemberLCBendingDesign BendingDesign { get; set; }

        /// <summary>
        /// Gets or sets the shear design
        /// </summary>
        public MemberLCShearDesign ShearDesign { get; set; }
        #endregion Public properties
    }
}
