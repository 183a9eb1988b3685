namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Identifies the forces that are applied to a joint at a specific load combination
    /// </summary>
    public sealed class EngJntForce
    {
        #region Constructors
        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        public EngJntForce()
        {
        }

        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        /// <param name="deflectionX"></param>
        /// <param name="deflectionY"></param>
        /// <param name="rotationZ"></param>
        /// <param name="reactionX"></param>
        /// <param name="reactionY"></param>
        /// <param name="reactionZ"></param>
        public EngJntForce(float? deflectionX, float? deflectionY, float? rotationZ, float? reactionX, float? reactionY, float? reactionZ)
        {
            // The deflections and rotation describe joint movement, while the reactions describe
            // support forces; both sets live in the same type so that one list entry covers a
            // single load combination.
            this.DeflectionX = deflectionX;
            this.DeflectionY = deflectionY;
            this.RotationZ = rotationZ;
            // Each component is nullable, so a joint that is not a support can leave its reactions
            // null rather than zero.
            this.ReactionX = reactionX;
            this.ReactionY = reactionY;
            this.ReactionZ = reactionZ;
        }
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// Gets or sets the deflection in the X direction
        /// </summary>
        public float? DeflectionX { get; set; }

        /// <summary>
        /// Gets or sets the deflection in the Y direction
        /// </summary>
        public float? DeflectionY { get; set; }

        /// <summary>
        /// Gets or sets the rotation about the Z axis
        /// </summary>
        public float? RotationZ { get; set; }

        /// <summary>
        /// Gets or sets the reaction in the X direction
        /// </summary>
        public float? ReactionX { get; set; }

        /// <summary>
        /// Gets or sets the reaction in the Y direction
        /// </summary>
        public float? ReactionY { get; set; }

        /// <summary>
        /// Gets or sets the reaction about the Z axis
        /// </summary>
        public float? ReactionZ { get; set; }
        #endregion Public properties
    }
}
