/*
 * A closable splash window carrying an ISplashScreen view model, exposing its dispatcher, Topmost,
 * Show, Hide and a Closed event.
 */
using LormeNix.Foundation.UI.Interfaces;
using System;
using System.Windows.Threading;

namespace LormeNix.Infrastructure.UI.Dialogs
{
	public interface ISplashScreenWindow : IClosableWindow
	{
		event EventHandler Closed;
		bool Topmost { get; set; }
		ISplashScreen ViewModel { get; set; }
		Dispatcher Dispatcher { get; }
		void Show();
		void Hide();
	}
}
