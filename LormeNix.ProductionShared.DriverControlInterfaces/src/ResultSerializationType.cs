// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces
{
    /// <summary>How a generated file's bytes are to be read: text or binary.</summary>
    public enum ResultSerializationType
    {
        String,
        Binary,
    }
}
