namespace LormeNix.Common.BusinessEntities.Globalization
{
    /// <summary>
    /// The part's files import this namespace and call none of its types. This holder only makes
    /// the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Metafile
{
    /// <summary>
    /// The same for this namespace, imported by the formulas' dynamic values.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Serializers
{
    /// <summary>
    /// The same for this namespace, imported by the formulas' dynamic values.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
