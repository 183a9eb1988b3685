/*
 * Holds twenty-one independent nullable check flags for a design. Each flag has three states,
 * true, false and null, and the parameterless constructor leaves every one null. The full
 * constructor takes the flags in declaration order and assigns each to its matching property, with
 * no checks or links between them.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DesignDataFlags
{
    /// <summary>
    /// Flags prefixed with B and those prefixed with Is are stored the same way; the prefix makes
    /// no difference in behavior.
    /// </summary>
    public bool? BBracesFailed { get; set; }
    public bool? BOrigRepStress { get; set; }
    public bool? BRepStressForCan { get; set; }
    public bool? BForintek { get; set; }
    public bool? BMinChdGradeFailed { get; set; }
    /// <summary>
    /// When a digit follows the B prefix, the matching constructor parameter keeps it, as in
    /// b2x3SpanFailed.
    /// </summary>
    public bool? B2x3SpanFailed { get; set; }
    public bool? B2x3WebMinGradeFailed { get; set; }
    public bool? B2x4WebMinGradeFailed { get; set; }
    public bool? BDryLbrWithMtlWebFailed { get; set; }
    public bool? BNonPermissibleLumberSizeForLumberOnFlat { get; set; }
    public bool? BMaxAllowedSpanExceeded { get; set; }
    /// <summary>
    /// The length-based flags from here through the bottom-chord width check are separate values;
    /// nothing in this class sets one from another.
    /// </summary>
    public bool? BMoreThan80FeetTrussServeInWet { get; set; }
    public bool? BMoreThan100FeetNeed2PlysOrMore { get; set; }
    public bool? BMoreThan100FeetCSICannotExceed090 { get; set; }
    public bool? BMoreThan100FeetSSICannotExceed090 { get; set; }
    public bool? BMoreThan80FeetTrussHasGreenLumber { get; set; }
    public bool? BMoreThan80FeetTrussbottomChordWidthCheck { get; set; }
    public bool? BRepairFailed { get; set; }
    public bool? BMaxRepairsFailure { get; set; }
    public bool? IsBuildingCodesOrOccupancyCategoriesIncompatible { get; set; }
    public bool? IsDeflectionLimitsSubMinimum { get; set; }
    public DesignDataFlags() { }
    /// <summary>
    /// With twenty-one bool? parameters in a row, a misplaced positional argument still compiles
    /// and lands in the wrong flag; named arguments keep them aligned. Null passed for any flag
    /// stays null.
    /// </summary>
    public DesignDataFlags(bool? bBracesFailed, bool? bOrigRepStress, bool? bRepStressForCan
        , bool? bForintek, bool? bMinChdGradeFailed, bool? b2x3SpanFailed
        , bool? b2x3WebMinGradeFailed, bool? b2x4WebMinGradeFailed
        , bool? bDryLbrWithMtlWebFailed, bool? bNonPermissibleLumberSizeForLumberOnFlat
        , bool? bMaxAllowedSpanExceeded, bool? bMoreThan80FeetTrussServeInWet
        , bool? bMoreThan100FeetNeed2PlysOrMore, bool? bMoreThan100FeetCSICannotExceed090
        , bool? bMoreThan100FeetSSICannotExceed090, bool? bMoreThan80FeetTrussHasGreenLumber
        , bool? bMoreThan80FeetTrussbottomChordWidthCheck, bool? bRepairFailed
        , bool? bMaxRepairsFailure, bool? isBuildingCodesOrOccupancyCategoriesIncompatible
        , bool? isDeflectionLimitsSubMinimum)
    {
        BBracesFailed = bBracesFailed;
        BOrigRepStress = bOrigRepStress;
        BRepStressForCan = bRepStressForCan;
        BForintek = bForintek;
        BMinChdGradeFailed = bMinChdGradeFailed;
        B2x3SpanFailed = b2x3SpanFailed;
        B2x3WebMinGradeFailed = b2x3WebMinGradeFailed;
        B2x4WebMinGradeFailed = b2x4WebMinGradeFailed;
        BDryLbrWithMtlWebFailed = bDryLbrWithMtlWebFailed;
        BNonPermissibleLumberSizeForLumberOnFlat = bNonPermissibleLumberSizeForLumberOnFlat;
        BMaxAllowedSpanExceeded = bMaxAllowedSpanExceeded;
        BMoreThan80FeetTrussServeInWet = bMoreThan80FeetTrussServeInWet;
        BMoreThan100FeetNeed2PlysOrMore = bMoreThan100FeetNeed2PlysOrMore;
        BMoreThan100FeetCSICannotExceed090 = bMoreThan100FeetCSICannotExceed090;
        BMoreThan100FeetSSICannotExceed090 = bMoreThan100FeetSSICannotExceed090;
        BMoreThan80FeetTrussHasGreenLumber = bMoreThan80FeetTrussHasGreenLumber;
        BMoreThan80FeetTrussbottomChordWidthCheck = bMoreThan80FeetTrussbottomChordWidthCheck;
        BRepairFailed = bRepairFailed;
        BMaxRepairsFailure = bMaxRepairsFailure;
        IsBuildingCodesOrOccupancyCategoriesIncompatible = isBuildingCodesOrOccupancyCategoriesIncompatible;
        IsDeflectionLimitsSubMinimum = isDeflectionLimitsSubMinimum;

    }
}
