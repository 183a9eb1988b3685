/*
 * Drives the status bar by showing messages published through Prism's event aggregator and
 * exposing a filtered view of the shell launchers. The constructor subscribes to
 * DisplayStatusBarMessageEvent, and Cleanup releases that subscription through the stored token.
 * Initialize must run before ShellLaunchers is used. It builds the view over
 * ShellManager.ShellLaunchers and attaches a filter that reads the module identifier and the
 * project shell version in Settings.
 */
using System;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Presenters;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Events;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Utility;
namespace LormeNix.Common.UI.StatusBars
{
    /// <summary>
    /// Data context for a simple status bar control.
    /// </summary>
    public sealed class StatusBarViewModel : EmptyViewModel, ICleanupable
    {
        #region Member Variables

        private readonly IEventAggregator _eventAggregator;
        private readonly Guid _shellId;

        private string _message = string.Empty;
        private ApplicationUserSettings _settings;
        private double _maxToolBarOverFlowPanelSize;
        private ListCollectionView _shellLaunchers;
        private string _moduleIdentifier;
        /// <summary>
        /// Token returned by Subscribe; Cleanup needs it to unsubscribe.
        /// </summary>
        private SubscriptionToken _token;

        #endregion Member Variables

        /// <summary>Gives access to the collection of shell launchers.</summary>
        public ListCollectionView ShellLaunchers
        {
            get { return _shellLaunchers; }
        }

        /// <summary>
        /// DefaultModuleIdentifier.
        /// </summary>
        public string ModuleIdentifier
        {
            get
            {
                return _moduleIdentifier;
            }
            set
            {
                // Raises no change notification and does not refresh ShellLaunchers; the filter
                // reads this field whenever the view evaluates it.
                _moduleIdentifier = value;
            }
        }

        #region Properties

        public double MaxToolBarOverFlowPanelSize
        {
            get
            {
                return this._maxToolBarOverFlowPanelSize;
            }
            set
            {
                this._maxToolBarOverFlowPanelSize = value;
                // Raises PropertyChanged on every assignment, even of an equal value.
                base.OnPropertyChanged("MaxToolBarOverFlowPanelSize");
            }
        }

        /// <summary>
        /// Gets and Sets the Message (Observable)
        /// </summary>
        public string Message
        {
            get { return _message; }

            set
            {
                this.Set<String>(ref this._message, value, "Message");
            }
        }

        public ApplicationUserSettings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                // Replacing the settings does not re-filter ShellLaunchers; FilterLaunchers reads
                // the new value only when the view next evaluates it.
                this.Set<ApplicationUserSettings>(ref this._settings, value, "Settings");
            }
        }

        #endregion Properties

        public StatusBarViewModel(IEventAggregator eventAggregator, ApplicationUserSettings settings, Guid shellId)
        {
            this._eventAggregator = eventAggregator;
            this._settings = settings;
            this._shellId = shellId;

            // The filter drops every event while the shell id is Guid.Empty, so such a bar never
            // shows messages. With shell id A, an event carrying ShellId A sets Message, and one
            // carrying B is ignored.
            _token = _eventAggregator.GetEvent<DisplayStatusBarMessageEvent>().Subscribe(OnDisplayMessage, args => _shellId != Guid.Empty && args.ShellId == _shellId);
        }

        public void Initialize(string moduleIdentifier)
        {
            // Wraps the shared launcher collection in a view of its own, so this filter does not
            // affect other views of the same source.
            _shellLaunchers = new ListCollectionView(ShellManager.ShellLaunchers);
            _moduleIdentifier = moduleIdentifier;
            _shellLaunchers.Filter = FilterLaunchers;

            // ShellLaunchers has no setter, so the new view is announced explicitly for bindings
            // made before Initialize.
            OnPropertyChanged(() => ShellLaunchers);
        }

        public void Cleanup()
        {
            _eventAggregator.GetEvent<DisplayStatusBarMessageEvent>().Unsubscribe(_token);
        }

        #region Event Handlers

        /// <summary>
        /// Event handler called when a message is recieved that is to be displayed in the status bar.
        /// </summary>
        /// <param name="eventArgs">Event with data.</param>
        private void OnDisplayMessage(DisplayStatusBarMessageEventArgs eventArgs)
        {
            Message = eventArgs.Message;
        }

        #endregion Event Handlers

        /// <summary>
        /// Accept launchers if they dont have a matching module identifier than the one we are comparing too.
        /// </summary>
        /// <param name="obj"></param>
        private bool FilterLaunchers(object obj)
        {
            // Items that are not launchers are hidden. ProjectShell appears only when the settings
            // select Full, and ProjectSimpleShell only when they select Simple. Other launchers
            // are shown unless their module identifier equals the current one: with identifier X,
            // a launcher for X is hidden and one for Y is shown. With no identifier set, every
            // launcher that passes the version check appears.
            var launcher = obj as ShellLauncher;
            if (launcher == null)
            {
                return false;
            }
            //app version can still appear but not project versions.
            if (launcher.ModuleIdentifier == ShellNames.ProjectShell && _settings.ProjectShellVersion != ProjectShellVersion.Full)
            {
                return false;
            }
            else if (launcher.ModuleIdentifier == ShellNames.ProjectSimpleShell && _settings.ProjectShellVersion != ProjectShellVersion.Simple)
            {
                return false;
            }

            if (this._moduleIdentifier == null)
            {
                return true;
            }

            return (launcher.ModuleIdentifier != this._moduleIdentifier);
        }
    }
}
