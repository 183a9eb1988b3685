namespace LormeNix.Foundation.Units.LengthUnit
{
    /// <summary>
    /// Part 168's truss design data imports this namespace and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Foundation.Units.UnitConversionUtil
{
    /// <summary>
    /// Part 168's joint member data names this (as the alias UnitUtil) and uses none of it.
    /// This holder only makes the name exist so the alias compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
