namespace Daldaren.Entity
{
    /// <summary>
    /// Defines the type of chase
    /// </summary>
    public enum ChaseOpeningType
    {
        /// <summary>
        /// The opening is a "floating" opening - the stud spacings will be unanchored to the truss defndpts
        /// </summary>
        Floating,
        /// <summary>
        /// The opening is a "fixed" opening - the stud spacings will be anchored to the truss defndpts
        /// </summary>
        Fixed,
        /// <summary>
        /// The opening is a "beam" opening - a beam defndpt will be anchored to the ends of the opening, 
        /// and the stud spacings will be unanchored to the truss defndpts
        /// </summary>
        BeamPocket,
        /// <summary>
        /// Has no documentation of its own. Being last, it takes the value 3; adding a member
        /// before it changes that value.
        /// </summary>
        NonModeledFixed

    }

}
