/*
 * Exposes one IHistoryRecordsContainer through a read-only Container property.
 */
namespace LormeNix.Infrastructure.UI.Interfaces
{
	public interface IHistoryRecordsContainerProvider
	{
		IHistoryRecordsContainer Container { get; }
	}
}
