/*
 * Declares an options view model that takes a shell view and saves changes.
 */
namespace LormeNix.Management.Common.UI.ApplicationMenu
{
	using LormeNix.Foundation.UI.Interfaces;

	public interface IOptionsUC : IViewModel
	{
		void SaveChanges();

		void Initialize(IShellView shellView);
	}
}
