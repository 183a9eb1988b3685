/*
 * Holds the values of one restraint: a position, a stiffness, a continuity figure and a continuous
 * flag. Each value is set only by a constructor and exposed through a read-only property, so an
 * instance keeps its values once built. Each constructor that takes a point builds a new Point2D
 * from it rather than storing the caller's reference.
 */
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace Daldaren.Engineering
{
    /// <summary>
    /// Implementation of the ISingleRestraint interface.  Holds the data associated with
    ///   a restraint.
    /// </summary>
    class SingleRestraint : ISingleRestraint
    {
        #region Private Data Members
        // The Location of the Restraint
        private Point2D restraintPosition;

        // The stiffness of the restraint.
        private float restraintStiffness;

        /// <summary>
        /// Taken from the providerContinuity argument; it stays zero unless the four-argument or
        /// copying constructor supplies a value.
        /// </summary>
        private float restraintProviderContinuity;

        private bool restraintIsContinuous;
        #endregion Private Data Members

        #region Public Properties Defined in the Interface

        public Point2D RestraintPosition
        {
            get { return restraintPosition; }
        }

        public float RestraintStiffness
        {
            get { return restraintStiffness; }
        }

        public float Continuity
        {
            get { return restraintProviderContinuity; }
        }

        public bool IsContinuous
        {
            get { return restraintIsContinuous; }
        }
        #endregion Public Properties Defined in the Interface

        #region Constructors

        public SingleRestraint()
        {
            restraintPosition = new Point2D();
            restraintStiffness = 0.0f;
            restraintProviderContinuity = 0.0f;
            restraintIsContinuous = false;
        }

        /// <summary>
        /// Continuity stays zero and IsContinuous stays false, the same defaults the parameterless
        /// constructor uses.
        /// </summary>
        public SingleRestraint(Point2D location, float stiffness)
        {
            restraintPosition = new Point2D(location);
            restraintStiffness = stiffness;
            restraintProviderContinuity = 0.0f;
            restraintIsContinuous = false;
        }

        public SingleRestraint(Point2D location, float stiffness, float providerContinuity, bool isContinuous)
        {
            restraintPosition = new Point2D(location);
            restraintStiffness = stiffness;
            restraintProviderContinuity = providerContinuity;
            restraintIsContinuous = isContinuous;
        }

        /// <summary>
        /// The source must not be null, because its position is read first; its private fields can
        /// be read directly here because it is the same class.
        /// </summary>
        public SingleRestraint(SingleRestraint src)
        {
            this.restraintPosition = new Point2D(src.RestraintPosition);
            this.restraintStiffness = src.RestraintStiffness;
            this.restraintProviderContinuity = src.restraintProviderContinuity;
            this.restraintIsContinuous = src.restraintIsContinuous;
        }
        #endregion Constructors
    }
}
