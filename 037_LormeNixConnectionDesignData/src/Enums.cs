namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// Simple enum that represents the code of a strap length
    /// </summary>
    public enum StrapLengthCode
    {
        /// <summary>
        /// The order of these codes sets their numeric values, so inserting a code shifts every
        /// code after it.
        /// </summary>
        NONE, TT, TD, GD, GT, LAST, TTT, TPD, TPW,
        SupportedConstructTotalThickness = TT,
        SupportedConstructOverallDepth = TD,
        SupportingConstructOverallDepth = GD,
        SupportingConstructTotalThickness = GT
    }

    /// <summary>
    /// Holds information related to how strap lengths are compared
    /// </summary>
    public enum StrapLengthCheckType
    {
        /// <summary>
        /// Use this to check that strap lengths are less than a user specified value
        /// </summary>
        MaximumAllowed,
        /// <summary>
        /// Use this to check that strap lengths are greater than a user specified value
        /// </summary>
        MinimumRequired,
    }

    /// <summary>
    /// Describes the mechanism to use when calculating the distance between members
    /// </summary>
    public enum DesignMode
    {
        //Not Plating
        Fail = 0,

        //PlatingIssue
        Conditional = 1,
        /// <summary>
        /// The numeric values are set explicitly, so code that stores or compares these numbers
        /// depends on them staying the same.
        /// </summary>
        NoAdditionalChecks = 2,
        Full = 3,

        FailSupportingIShape = 4,
        FailSupportedIShape = 5,
        Last = 6,
        AllowByConnectorType = 7,
        Avoidable,
        FillersNStiffeners,
        Unavoidable,
        UnavoidableBottomFiller,
        UnavoidableWebFiller
    }

    /// <summary>
    /// Describes where a check will start from.  For example, the center of the plate, or 2" to the right of the center, or 13 inches to the left of the center
    /// If multiple locations are used then for a check to pass it must pass at all given checked locations.
    /// </summary>
    [System.Flags]
    public enum CheckLocation
    {
        /// <summary>
        /// These are flags and can be combined; for example Left | Right is 6, meaning both sides
        /// are checked.
        /// </summary>
        None = 0,
        Centre = 1,
        Left = 2,
        Right = 4,
    }

    /// <summary>
    /// Without explicit values, each member's number follows its position in the list, with None as
    /// 0.
    /// </summary>
    public enum ReactionCheckMethod
    {
        None,
        SimpleRatios,
        SumOfRatios,
        SumOfSquares,
        Hankinson,
    }

    /// <summary>
    /// Describes the methods by which a connection offset distance can be calculated
    /// </summary>
    public enum OffsetCalculationMethod
    {
        /// <summary>
        /// Used when offsetting from the end of a member by a fixed distance
        /// </summary>
        None,
        /// <summary>
        /// Used when offsetting from the end of a member by a specific number of strap depths
        /// </summary>
        Number,
        /// <summary>
        /// Used when offsetting from the end of a member by A multiple of strap depths
        /// </summary>
        Depth,
        /// <summary>
        /// Used when offsetting from the end of a member by the width of the member
        /// </summary>
        Width,
        /// <summary>
        /// Used when offsetting from the end of a member by the height of the member
        /// </summary>
        Height,
        /// <summary>
        /// Used when offsetting from the end of a member by the width of the left flange 
        /// </summary>
        LeftFlangeWidth,
        /// <summary>
        /// Used when offsetting from the end of a member by the width of the right flange
        /// </summary>
        RightFlangeWidth,
        /// <summary>
        /// Used when offsetting from the end of a member by the width of the wider of the two flanges
        /// </summary>
        MaxFlangeWidth,
    }

    /// <summary>
    /// Describes how inclusion check should be performed
    /// </summary>
    public enum InclusionMethod
    {
        /// <summary>
        /// Connection inclusion checks aren't performed
        /// </summary>
        None,
        /// <summary>
        /// Inclusion check is performed using set number of nails 
        /// </summary>
        Number,
        /// <summary>
        /// Inclusion check is performed using nail depth multiples
        /// </summary>
        Depth,
        EntireCollection = 3,
        OffsetDistanceFromConnectionVerticalLine
    }
}
