/*
 * Prism event with no payload that requests the production group window.
 */
using System;
using Prism.Events;

namespace LormeNix.Management.Common.UI.Ribbons.Actions.Events
{
    public class OpenProductionGroupWindowEvent : PubSubEvent<EventArgs>
    {
    }
}
