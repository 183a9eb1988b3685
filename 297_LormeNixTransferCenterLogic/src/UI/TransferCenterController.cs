/*
 * Wraps a Prism event aggregator so callers publish, subscribe and unsubscribe by naming the event
 * type and its payload type. The thread option fixed at construction applies to every
 * subscription. It also looks up a shell by id, but returns it only if it is the transfer-center
 * shell.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Unity;
using LormeNix.Foundation.UI.Interfaces;
using Prism.Events;
using Action = System.Action;

namespace LormeNix.TransferCenter.Logic.UI
{
    [ExcludeFromCodeCoverage]
    internal sealed class TransferCenterController
    {
        private readonly IUnityContainer _container;
        private readonly IEventAggregator _eventAggregator;
        private readonly ThreadOption _threadOption;

        public TransferCenterController(IUnityContainer container, EventAggregator eventAggregator, ThreadOption threadOption)
        {
            // Only the two reference arguments are checked; threadOption is an enum and cannot be
            // null.
            if (container == null) throw new ArgumentNullException("container");
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");

            _container = container;
            _eventAggregator = eventAggregator;
            _threadOption = threadOption;
        }

        public IShellView GetStandAloneShell(Guid shellId)
        {
            IShellView shellView = LormeNix.Foundation.UI.ShellManager.GetShellById(shellId);
            // Yields null both when no shell has this id and when the shell belongs to another
            // shell name.
            return (shellView != null && shellView.ShellName == ShellNames.TransferCenterShell) ? shellView : null;
        }

        public void Publish<TEvent, TEventArgs>(TEventArgs args)
            where TEvent : PubSubEvent<TEventArgs>, new()
            where TEventArgs : EventArgs
        {
            // GetEvent returns the aggregator's single instance for TEvent, so publishers and
            // subscribers meet as long as they use the same TEvent.
            _eventAggregator.GetEvent<TEvent>().Publish(args);
        }

        public SubscriptionToken Subscribe<TEvent, TEventArgs>(Action<TEventArgs> action)
            where TEvent : PubSubEvent<TEventArgs>, new()
        {
            // Passing false makes the aggregator hold only a weak reference to the action, so the
            // caller must keep the handler's target alive. Keep the returned token so the
            // subscription can be removed later.
            return _eventAggregator.GetEvent<TEvent>().Subscribe(action, _threadOption, false);
        }

        public void Unsubscribe<TEvent, TEventArgs>(SubscriptionToken token)
            where TEvent: PubSubEvent<TEventArgs>, new()
        {
            // The token must come from Subscribe with the same TEvent.
            _eventAggregator.GetEvent<TEvent>().Unsubscribe(token);
        }
    }
}
