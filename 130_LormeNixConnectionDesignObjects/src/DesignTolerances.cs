namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Used for storing the design tolerances.
    /// </summary>
    public class DesignTolerances
    {
        public float BigDistanceTolerance;
    
        /// <summary>
        /// Used for lengths within connection design.
        /// </summary>
        public float DistanceTolerance;
 
        /// <summary>
        /// Used for point loads.
        /// </summary>
        public float ForceTolerance;
 
        /// <summary>
        /// Used for taper angles.
        /// </summary>
        public float AngleTolerance;
 
        /// <summary>
        /// Unlike the fields above, this tolerance is used as is.
        /// </summary>
        public float DolTolerance;

        /// <summary>
        /// Squared length tolerance, e.g. a distance tolerance of 0.5 gives an area tolerance of
        /// 0.25.
        /// </summary>
        public float AreaTolerance { get { return DistanceTolerance * DistanceTolerance; } }

        public DesignTolerances(float bigDistanceTolerance, float distanceTolerance, float forceTolerance, float angleTolerance, float dolTolerance)
        {
            BigDistanceTolerance = bigDistanceTolerance;
            DistanceTolerance = distanceTolerance;
            ForceTolerance = forceTolerance;
            AngleTolerance = angleTolerance;
            DolTolerance = dolTolerance;
        }

        /// <summary>
        /// Leaves every tolerance at 0, so comparisons against it need exact matches.
        /// </summary>
        public DesignTolerances()
        {
        }
    }
}
