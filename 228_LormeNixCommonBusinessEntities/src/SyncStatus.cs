/*
 * Sync actions numbered from zero, so an unset value reads as Add.
 */
namespace LormeNix.Common.BusinessEntities
{
	public enum SyncStatus
	{
		Add,
		Update,
		Delete
	}
}
