namespace LormeNix.Infrastructure.LogonComponent.BusinessLogic.ACL
{
    /// <summary>
    /// The logon controller imports this namespace and calls none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Infrastructure.LogonComponent.BusinessLogic.ACL.Validation
{
    /// <summary>
    /// The same for this namespace, imported by the same part.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Infrastructure.LogonComponent.BusinessLogic.Validation
{
    /// <summary>
    /// The same for this namespace, imported by the same part.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Infrastructure.LogonComponent.ManagerBC
{
    /// <summary>
    /// The same for this namespace, imported by the same part.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
