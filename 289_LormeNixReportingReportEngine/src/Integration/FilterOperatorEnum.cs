/*
 * Operators a filter can apply, passed to IExternalFilterValidation.ValidateFilter along with the
 * filter's values.
 */
namespace LormeNix.Reporting.ReportEngine.Integration
{
    public enum FilterOperatorEnum
    {
        Equal = 0,
        Like = 1,
        NotEqual = 2,
        GreaterThan = 3,
        GreaterThanOrEqual = 4,
        LessThan = 5,
        LessThanOrEqual = 6,
        TopN = 7,
        BottomN = 8,
        TopPercent = 9,
        BottomPercent = 10,
        In = 11,
        Between = 12,
        Regex = 13,
        NotIn = 14,
        Unknown = 15,
        /// <summary>
        /// Unnumbered, so NotNull is 16 and IsNull 17, following Unknown's 15.
        /// </summary>
        NotNull,
        IsNull,
    }
}
