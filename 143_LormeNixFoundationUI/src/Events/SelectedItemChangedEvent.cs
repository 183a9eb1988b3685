/*
 * Prism pub-sub event that carries SelectedItemChangedEventArgs through the event aggregator.
 */
using Prism.Events;

namespace LormeNix.Foundation.UI.Events
{
	public sealed class SelectedItemChangedEvent : PubSubEvent<SelectedItemChangedEventArgs>
	{
	}
}
