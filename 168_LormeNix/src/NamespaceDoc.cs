namespace LormeNix.Truss.Helper
{
    /// <summary>
    /// Part 168's joint design data (and parts 095, 323) import this namespace and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Truss.Common
{
    /// <summary>
    /// Part 168's drop top, hinge and hip infill data import this namespace and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Truss.Analog.Objects
{
    /// <summary>
    /// Part 168's Canadian structure information imports this namespace and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Bearing
{
    /// <summary>
    /// Part 168's joint design data imports this namespace (no part holds it) and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.TrussJoint
{
    /// <summary>
    /// Part 168's trim end kinds import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.TrussJoint.Devices
{
    /// <summary>
    /// Part 168's trim end kinds import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Cutting
{
    /// <summary>
    /// Part 168's floor web direction imports this namespace (no part holds it) and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Dimensions
{
    /// <summary>
    /// Part 168's truss information imports this namespace (no part holds it) and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Foundation.Language
{
    /// <summary>
    /// Part 168's truss modifications import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
