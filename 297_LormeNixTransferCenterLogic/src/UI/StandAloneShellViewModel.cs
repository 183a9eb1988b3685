/*
 * Holds the view type and transition that the stand-alone shell should show. It starts with
 * JobsShell when the initial user options are valid and with ConfigurationShell otherwise. Each
 * switch-view event received through the controller updates both properties. Dispose or the
 * finalizer removes that subscription.
 */
using System;
using LormeNix.Foundation.UI.Transitions;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Events;

namespace LormeNix.TransferCenter.Logic.UI
{
    using System;
    using LormeNix.Foundation.UI.Transitions;
    using LormeNix.Foundation.UI.ViewModel;
    using Prism.Events;

    internal sealed class StandAloneShellViewModel : EmptyViewModel, IDisposable
    {
        private readonly TransferCenterController _controller;
        private Type _mainWorkingViewType;
        private SubscriptionToken _subscriptionToken;
        private Transition _transition;

        public StandAloneShellViewModel(TransferCenterController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            _controller = controller;

            // Transition is set before MainWorkingViewType, so by the time the view-type change is
            // raised the transition already holds the event's value.
            _subscriptionToken = _controller.Subscribe<PubSubEvent<SwitchViewEventArgs>, SwitchViewEventArgs>(
              e =>
              {
                  Transition = e.Transition;
                  MainWorkingViewType = e.ViewType;
              });

            // Start with the jobs view when the initial user options are valid.
            MainWorkingViewType = TransferCenterUI.Instance.HasValidInitialUserOptions ? typeof(JobsShell) : typeof(ConfigurationShell);
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~StandAloneShellViewModel()
        {
            OnDispose();
        }

        public Type MainWorkingViewType
        {
            get => _mainWorkingViewType;
            set => Set(ref _mainWorkingViewType, value);
        }

        public Transition Transition
        {
            get => _transition;
            set => Set(ref _transition, value);
        }

        public void Dispose()
        {
            OnDispose();
            GC.SuppressFinalize(this);
        }

        private void OnDispose()
        {
            // Clearing the token makes later calls do nothing, so repeated calls unsubscribe only
            // once.
            if (_subscriptionToken != null)
            {
                _controller.Unsubscribe<PubSubEvent<SwitchViewEventArgs>, SwitchViewEventArgs>(_subscriptionToken);
                _subscriptionToken = null;
            }
        }
    }
}
