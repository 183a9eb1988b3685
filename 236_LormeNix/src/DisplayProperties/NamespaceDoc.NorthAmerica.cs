namespace LormeNix.DisplayProperties.Attributes
{
    /// <summary>
    /// The North American building codes (part 226) import this namespace and use none of its types;
    /// this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.DisplayProperties.ValueConstraints
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.DisplayProperties.DisplayVisitor
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.DisplayProperties.Defaults
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.DisplayProperties.BuildingCode.NorthAmerica
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
