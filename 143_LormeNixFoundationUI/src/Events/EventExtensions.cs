/*
 * Extension methods that invoke an event handler only when it is not null, so raising an event
 * with no subscribers does nothing.
 */
using System;

namespace LormeNix.Foundation.UI.Events
{
	public static class EventExtensions
	{
		public static void RaiseEvent(this EventHandler eventHandler, object sender, EventArgs e)
		{
			if (eventHandler != null)
			{
				eventHandler(sender, e);
			}
		}

		public static void RaiseEvent<T>(this EventHandler<T> eventHandler, object sender, T e) where T : EventArgs
		{
			if (eventHandler != null)
			{
				eventHandler(sender, e);
			}
		}
	}
}
