// LormeNix.Infrastructure.BusinessObjectFactories, which no part holds: part 261's start-up imports the namespace and calls
// none of its types; this class only lets the namespace exist.
namespace LormeNix.Infrastructure.BusinessObjectFactories
{
    public static class BusinessObjectFactoriesNamespace
    {
    }
}
