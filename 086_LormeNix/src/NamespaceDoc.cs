namespace LormenixV2
{
    /// <summary>
    /// Part 086's user level rules import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Configuration.DataAccessLayer
{
    /// <summary>
    /// Part 086's user level rules import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Configuration.DataAccessLayer.DBO
{
    /// <summary>
    /// Part 086's user level rules import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Main
{
    /// <summary>
    /// Part 086's user level rules import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.UserInfo.BusinessEntities
{
    /// <summary>
    /// Part 086's user level rules import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.BuildingCode.ASCE
{
    /// <summary>
    /// Part 086's loading rules import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.BuildingCode.IBC
{
    /// <summary>
    /// Part 086's loading rules import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
