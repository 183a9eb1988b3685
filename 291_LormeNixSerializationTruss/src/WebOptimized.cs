/*
 * Three trial states take values 0 to 2, with UNTRIED as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum WebOptimized
    {
        UNTRIED = 0,
        TRY_PASSED,
        TRY_FAILED
    }
}
