namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Defines axial force, shear force, and bending moment at any location along the member
    /// </summary>
    public sealed class EngrAction
    {
        #region Constructors
        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        public EngrAction()
        {
        }

        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        /// <param name="fAxial"></param>
        /// <param name="fShear"></param>
        /// <param name="fMoment"></param>
        public EngrAction(float? fAxial, float? fShear, float? fMoment)
        {
            // All three action values are nullable, so an action entry can carry, for example,
            // only an axial force.
            this.fAxial = fAxial;
            this.fShear = fShear;
            this.fMoment = fMoment;
        }
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// Gets or sets the axial force at the respective location
        /// </summary>
        public float? fAxial { get; set; }

        /// <summary>
        /// Gets or sets the shear force at the respective location
        /// </summary>
        public float? fShear { get; set; }

        /// <summary>
        /// Gets or sets the bending moment
        /// </summary>
        public float? fMoment { get; set; }
        #endregion Public properties
    }
}
