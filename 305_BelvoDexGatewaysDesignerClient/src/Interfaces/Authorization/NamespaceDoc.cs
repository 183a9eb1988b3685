namespace BelvoDex.Gateways.Designer.Client.Interfaces.Authorization
{
    /// <summary>
    /// BelvoDexAuthorization imports this namespace but calls none of its types (its interface,
    /// IBelvoDexAuthorization, stands in BelvoDex.Gateways.Designer.Client.Authorization). This
    /// holder only makes the namespace exist so that using directive compiles.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
