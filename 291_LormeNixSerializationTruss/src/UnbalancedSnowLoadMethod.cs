/*
 * Three snow load methods take values 0 to 2, with UniformSnowLoadCaseOnly as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum UnbalancedSnowLoadMethod
    {
        UniformSnowLoadCaseOnly = 0,
        DoForAnyGeometry,
        OnlyAsNeededByCode
    }
}
