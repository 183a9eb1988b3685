using System;

namespace LormeNix.Infrastructure.UI.Dialogs
{
	/// <summary>
	/// The start-up splash screen's view model. Start-up (part 261) tells it of the data upgrades
	/// it runs; an open splash screen follows these notifications to show its progress. The
	/// screen itself (<see cref="ISplashScreen"/>) comes with the programs that show it.
	/// </summary>
	public class SplashScreenViewModel
	{
		public static event EventHandler DataUpgradesStarting;

		public static event EventHandler<DataUpgradeEventArgs> ExecutingDataUpgrade;

		public static event EventHandler DataUpgradesCompleted;

		public static void NotifyDataUpgradesStarting()
		{
			DataUpgradesStarting?.Invoke(null, EventArgs.Empty);
		}

		public static void NotifyExecutingDataUpgrade(DataUpgradeEventArgs args)
		{
			ExecutingDataUpgrade?.Invoke(null, args);
		}

		public static void NotifyDataUpgradesCompleted()
		{
			DataUpgradesCompleted?.Invoke(null, EventArgs.Empty);
		}
	}
}
