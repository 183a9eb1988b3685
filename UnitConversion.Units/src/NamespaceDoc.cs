namespace UnitConversion.Units
{
    /// <summary>
    /// The material handles (part 162) import this namespace and call none of its types. This
    /// holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
