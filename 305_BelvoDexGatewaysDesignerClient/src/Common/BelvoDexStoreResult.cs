/*
 * Immutable flag reporting whether a store operation succeeded.
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    public sealed class BelvoDexStoreResult
    {
        public BelvoDexStoreResult(bool success)
        {
            Success = success;
        }

        public bool Success { get; }
    }
}
