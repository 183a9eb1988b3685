/*
 * Empty payload: the event firing is the whole message.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public sealed class FocusApplyButtonEventArgs : EventArgs
    {
        public FocusApplyButtonEventArgs()
        {

        }
    }
}
