/*
 * Declares a Prism publish-subscribe event whose arguments carry no data beyond EventArgs.
 */
using Prism.Events;
using System;

namespace LormeNix.Reporting.UI.Events
{
    class UpdateShowPopupGalleriesAsListEvent : PubSubEvent<UpdateShowPopupGalleriesAsListEventArgs>
    {
    }

    class UpdateShowPopupGalleriesAsListEventArgs : EventArgs
    {
    }
}
