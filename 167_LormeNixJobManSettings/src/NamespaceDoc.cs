namespace LormeNix.Objects.JobManSettings
{
    /// <summary>
    /// Parts 086 and 189 import this namespace (this assembly's name) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Material
{
    /// <summary>
    /// The same for this namespace, imported by part 167's job and job defaults.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Orders
{
    /// <summary>
    /// The same for this namespace, imported by part 167's facility settings and floor definitions.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.GeneralLookup.Interface
{
    /// <summary>
    /// The same for this namespace, imported by part 167's job defaults.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.TrussParts.Enums
{
    /// <summary>
    /// The same for this namespace, imported by part 167's posi properties.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.TrussModeling.Objects
{
    /// <summary>
    /// The same for this namespace, imported by part 167's job settings.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.MaterialManagement.ObjectModel
{
    /// <summary>
    /// The same for this namespace, imported by part 167's job contract.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.MaterialManagement.LumberAttributes.MetalWeb
{
    /// <summary>
    /// The same for this namespace, imported by part 167's job settings.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
