/*
 * A Prism pub-sub event typed on base EventArgs, so it carries no specific payload.
 */
using System;
using Prism.Events;

namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
    public class OpenProductionGroupWindowEvent : PubSubEvent<EventArgs>
    {
    }
}
