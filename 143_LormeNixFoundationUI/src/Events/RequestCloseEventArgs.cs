/*
 * Event args asking a view to close, with an optional dialog result that stays null unless one is
 * given.
 */
using System;

namespace LormeNix.Foundation.UI.Events
{
	public class RequestCloseEventArgs : EventArgs
	{
		private readonly bool? _dialogResult;

		public bool? DialogResult => _dialogResult;

		public RequestCloseEventArgs(bool? dialogResult = null)
		{
			_dialogResult = dialogResult;
		}
	}
}
