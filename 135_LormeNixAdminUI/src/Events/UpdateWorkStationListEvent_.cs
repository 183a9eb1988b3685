/*
 * Prism pub-sub event with an empty payload type. The act of publishing is the whole signal, and
 * subscribers receive arguments that carry no data.
 */
using System;
using Prism.Events;

namespace LormeNix.Admin.UI.Events
{
    public sealed class UpdateWorkStationListEvent : PubSubEvent<UpdateWorkStationListEventArgs>
    {
    }

    public class UpdateWorkStationListEventArgs : EventArgs
    {
        public UpdateWorkStationListEventArgs()
        {
        }
    } // class UpdateWorkStationListEventArgs
} // namespace LormeNix.Admin.UI.Events
