namespace LormeNix.Objects
{
    /// <summary>
    /// Part 276 (the truss defaults, LormeNix.Objects.Defaults.dll) imports this namespace and
    /// uses none of its types, as parts 167, 168, 189 and 280 do; this holder only makes the
    /// namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.GeometryUtilities
{
    /// <summary>
    /// The same for this namespace, imported by part 276.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace tpInterfaces
{
    /// <summary>
    /// The same for this namespace, imported by part 276.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace mnlmod
{
    /// <summary>
    /// The same for this namespace, imported by part 276.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
