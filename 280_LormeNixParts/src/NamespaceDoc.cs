namespace LormeNix.ObjectsTruss
{
    /// <summary>
    /// Part 280's repair scab imports this namespace and uses none of its types; this holder only
    /// makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ObjectsTruss.Damage
{
    /// <summary>
    /// The same for this namespace, imported by part 280's repair scab.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ObjectsTruss.Repair
{
    /// <summary>
    /// The same for this namespace, imported by part 280's repair scab.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Objects.Entity
{
    /// <summary>
    /// The same for this namespace, imported by part 280's repair scab.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.AnalysisObject.TrussMembers
{
    /// <summary>
    /// The same for this namespace, imported by part 280's repair scab.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.PartTypes
{
    /// <summary>
    /// The same for this namespace, imported by part 280's truss member.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Parts.Objects
{
    /// <summary>
    /// The same for this namespace, imported by the truss analog (part 274).
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
