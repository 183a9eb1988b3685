using System;

namespace LormeNix.Management.Common.UI
{
	/// <summary>
	/// The arguments of <see cref="CurrentItemChangingEventHandler"/>: a handler that sets Handled
	/// keeps the current item.
	/// </summary>
	public class CurrentItemChangingEventArgs : EventArgs
	{
		public bool Handled { get; set; }
	}
}
