namespace LormeNix.Foundation.Utilities.Codes
{
    /// <summary>
    /// The North American building codes (part 226) import this namespace and use none of its types;
    /// this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Foundation.IO
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Foundation.SchemaVersioning
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Foundation.Specifications
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
