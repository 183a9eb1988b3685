/*
 * Internal enum naming two configuration access levels: read-only and read-write.
 */
namespace Daldaren.Configuration
{
    internal enum ConfigurationInfoType
    {
        ReadOnly,
        ReadWrite
    }
}
