/*
 * Abstract base for pricing payloads that adds the publishing object as Sender to the shell id
 * handled by ShellAwareEventArgs; Sender cannot change after construction.
 */
using System;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI.Events
{
    public abstract class PricingBaseEventArgs : ShellAwareEventArgs
    {
        private readonly object _sender;

        public PricingBaseEventArgs(object sender, Guid shellId)
            : base(shellId)
        {
            _sender = sender;
        }

        public object Sender
        {
            get { return _sender; }
        }
    }
}
