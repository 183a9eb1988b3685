/*
 * Four configurable kinds: Predefined, Runtime, Seal and Directory.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public enum ConfigurableType
    {
        Predefined,
        Runtime,
        Seal,
        Directory
    }
}
