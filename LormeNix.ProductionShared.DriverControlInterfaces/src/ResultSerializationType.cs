// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces
{
    /// <summary>How the host is to store a generated output's bytes.</summary>
    public enum ResultSerializationType
    {
        String,
        Binary,
        Flat,
        Xml,
    }
}
