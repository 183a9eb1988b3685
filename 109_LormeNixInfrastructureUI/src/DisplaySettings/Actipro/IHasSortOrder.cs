/*
 * Exposes a read-only integer SortOrder that implementers report.
 */
namespace LormeNix.Infrastructure.UI.DisplaySettings.Actipro
{
	public interface IHasSortOrder
	{
		int SortOrder { get; }
    }
}
