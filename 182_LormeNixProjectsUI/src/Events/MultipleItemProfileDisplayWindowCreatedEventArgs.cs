/*
 * Empty payload: subscribers learn only that the event fired.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public sealed class MultipleItemProfileDisplayWindowCreatedEventArgs : EventArgs
    {
    }
}
