namespace LormeNix.Objects.Loading
{
    /// <summary>
    /// The namespace named after this assembly (LormeNix.Objects.Loading.dll), which the load case
    /// imports and uses no type of: the loading classes are in LormeNix.Loading. This holder only
    /// makes it exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.BuildingCode.Settings
{
    /// <summary>
    /// The load case imports this namespace and uses none of its types. The holder stands here, not
    /// in the building codes (parts 225, 226): there it would capture their Settings.ApplicationSettings
    /// (part 236's LormeNix.Settings).
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.BuildingCode.NorthAmerica.Settings
{
    /// <summary>
    /// The same for this namespace, imported by the load case.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
