/*
 * Lists four installation failure kinds, numbered 0 to 3 by declaration order.
 */
namespace Daldaren.Configuration
{
    internal enum LormenixInstallationFailure
    {
        InvalidDirectoryPath,
        InvalidInstallPath,
        IncompatiableLormenixVersion,
        InstallAlreadyLinked,
    }
}
