/*
 * Splash screen view model: version, disclaimer and progress texts, a topmost request, and show,
 * hide and close calls.
 */
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Infrastructure.UI.Dialogs
{
	public interface ISplashScreen : ILormeNixApplicationInfo
	{
		string VersionLabel { get; }
		string LegalDisclaimer { get; }
		string ProgressText { get; set; }
		bool IsSplashScreen { get; }
		void ShowView();
		void HideView();
		void CloseView();
		bool TryToMakeTopmost { get; set; }
	}
}
