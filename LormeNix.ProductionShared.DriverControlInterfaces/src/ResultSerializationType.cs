// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces
{
    /// <summary>How a generated file's content is written: Flat is plain text written as it is.</summary>
    public enum ResultSerializationType
    {
        Flat,
    }
}
