namespace LormeNix.Structure.Data.Initializer
{
    /// <summary>
    /// JobLoadContent and part 185's model app import this namespace and call none of its types. This holder only
    /// makes the namespace exist so the using compiles.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Database.Builder
{
    /// <summary>
    /// DatabaseAccess imports this namespace and calls none of its types. This holder only
    /// makes the namespace exist so the using compiles.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Database.Result
{
    /// <summary>
    /// DatabaseAccess imports this namespace and calls none of its types. This holder only
    /// makes the namespace exist so the using compiles.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Configurations
{
    /// <summary>
    /// DatabaseAccess imports this namespace and calls none of its types. This holder only
    /// makes the namespace exist so the using compiles.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelPersistence.Utility
{
    /// <summary>
    /// ContinuousSerializationModel imports this namespace and calls none of its types. This holder only
    /// makes the namespace exist so the using compiles.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SystemExtensions
{
    /// <summary>
    /// DatabaseAccess imports this namespace and calls none of its types. This holder only
    /// makes the namespace exist so the using compiles.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Settings.Service
{
    /// <summary>
    /// DatabaseAccess imports this namespace and calls none of its types. This holder only
    /// makes the namespace exist so the using compiles.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
