/*
 * Storage modes; Data and SQLTable take the implicit values three and four.
 */
namespace LormeNix.Infrastructure.Entity
{
	public enum SettingStorageMode
	{
		None = 0,
		Xml = 1,
		Binary = 2,
		Data,
		SQLTable,
	}
}
