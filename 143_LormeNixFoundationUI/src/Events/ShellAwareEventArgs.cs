/*
 * Base for event args tagged with the Guid of the shell they belong to; the Guid is fixed at
 * construction.
 */
using System;

namespace LormeNix.Foundation.UI.Events
{
	public abstract class ShellAwareEventArgs : EventArgs
	{
		private readonly Guid _shellId;

		public Guid ShellId => _shellId;

		public ShellAwareEventArgs(Guid shellId)
		{
			_shellId = shellId;
		}
	}
}
