/*
 * Defines a Prism pub-sub event that carries a status text; arguments created without a status
 * fall back to the ready status resource.
 */
using LormeNix.DataManager.Properties;
using Prism.Events;
using System;

namespace LormeNix.DataManager.UI
{
	public sealed class StatusUpdateEvent : PubSubEvent<StatusUpdateEventArgs> { }

	public sealed class StatusUpdateEventArgs : EventArgs
	{
		public String Status { get { return _status; } }

		public StatusUpdateEventArgs( String status = null )
		{
			_status = status ?? Resources.Status_Ready;
		}

		readonly String _status;
	}
}
