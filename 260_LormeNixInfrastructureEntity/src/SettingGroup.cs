/*
 * Setting groups are numbered from one, so the default value zero names no member.
 */
namespace LormeNix.Infrastructure.Entity
{
	public enum SettingGroup
	{
		Security = 1,
		ApplicationDbCompliance = 2,
		GlobalLock = 3,
	}
}
