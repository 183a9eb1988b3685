/*
 * Empty payload: the event firing is the whole message.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public class OrderTransactionViewChangedEventArgs : EventArgs
    {
        public OrderTransactionViewChangedEventArgs()
        {

        }
    }
}
