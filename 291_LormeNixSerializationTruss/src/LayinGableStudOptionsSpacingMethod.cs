namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Layin Gable Stud Options Spacing Method
    /// </summary>
    public enum LayinGableStudOptionsSpacingMethod
    {
        /// <summary>
        /// Place the end-most gable stud member at a "start" point.
        /// </summary>
        LeftToRight = 0,
        /// <summary>
        /// Place the end-most gable stud member at a "start" point.
        /// </summary>
        RightToLeft,
        /// <summary>
        /// Appropriate for a gable zone.  Center outward to end-most wall.
        /// This lets designers attempt to align studs with floor/roof members.
        /// </summary>
        CenterOut,
        /// <summary>
        /// Appropriate for a filler zone.
        /// This lets designers attempt to align studs with floor/roof members.
        /// </summary>
        OutsideIn,
        /// <summary>
        /// Appropriate for a gable zone.  Alliagn member to the peak. "StartOffset" will not apply
        /// </summary>
        PeakOut,
        /// <summary>
        ///  Appropriate for a filler zone.
        ///  Lets designer to match elements of a wall with a floor below their feet.
        /// </summary>
        AlignWithJacks,
    }
}
