/*
 * Prism event with no payload, published when the select-jobs-to-archive-or-purge command runs.
 */
using System;
using Prism.Events;

namespace LormeNix.Management.Common.UI.Ribbons.Actions.Events
{
    public class PurgeJobsEvent : PubSubEvent<EventArgs>
    {
    }
}
