/*
 * Comparison operators for validation, plus None meaning no comparison.
 */
namespace LormeNix.Foundation.UI.Validation
{
    public enum OperatorType
    {
        None,
        Equal,
        LessThan,
        LessThanOrEqual,
        GreaterThan,
        GreaterThanOrEqual
    }
}
