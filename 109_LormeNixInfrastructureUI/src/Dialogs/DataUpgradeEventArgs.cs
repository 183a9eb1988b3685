using System;

namespace LormeNix.Infrastructure.UI.Dialogs
{
	/// <summary>
	/// The data upgrade that start-up is running, as the splash screen is told of it.
	/// </summary>
	public class DataUpgradeEventArgs : EventArgs
	{
		/// <summary>
		/// What the upgrade does, in the upgrader's words.
		/// </summary>
		public string Description { get; set; }
	}
}
