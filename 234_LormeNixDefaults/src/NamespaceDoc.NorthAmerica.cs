namespace LormeNix.Defaults.Interfaces.Resources
{
    /// <summary>
    /// The North American building codes (part 226) import this namespace and use none of its types;
    /// this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Defaults.Loading.V5.Truss
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Defaults.Loading.V5.Environmental
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Defaults.Loading.V6.Truss
{
    /// <summary>
    /// The same for this namespace, imported by part 226.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
