/*
 * Result of IMaterialSource.CompareVersion on a version token; Unknown is the default zero value.
 */
namespace Daldaren.Materials.External
{
	public enum VersionCompare
	{
		Unknown,
		ProviderCurrent,
		ProviderNewer,
		ProviderOlder,
		ProviderMissing
	}
}
