using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;

using Prism;
using Prism.Events;

using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.Utilities;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.Helpers.Telemetry;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Infrastructure.SoftLocking.Entity;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Class implements base operation for a view that should be soft locked.
    /// </summary>
    public abstract class MaterialSoftLockingAwareViewModel : DeletableBaseViewModel, IActiveAware, IShellAware
    {
        #region Private Members

        // periodic timer used to sync changes made by other instances
        // of this viewmodel.
        private DispatcherTimer _syncTimer;
        /// <summary>
        /// One minute between sync checks; the timer only runs while the view is active.
        /// </summary>
        private static readonly TimeSpan _syncInterval = new TimeSpan(0, 1, 0);
        
        private MaterialSoftLock.LockingZone _lockZone;
        private Guid _lockOrgId;
        private bool _isActive;
        private readonly Stopwatch _stopWatch = new Stopwatch();

        #endregion

        #region Protected Members

        /// <summary>
        /// Object to help manage publishing specific events.
        /// </summary>
        protected readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The ViewId obtained by the RegisterShell event subscription.
        /// </summary>
        protected readonly Guid _shellId;

        /// <summary>
        /// Availability of commands on the navigation panel.
        /// </summary>
        protected readonly BusinessLevelModifierViewModel _modifier;

        #endregion

        #region Constructors and Deconstructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="modifier"></param>
        /// <param name="shellId"></param>
        public MaterialSoftLockingAwareViewModel(IEventAggregator eventAggregator,
                                                 SavableViewModelDependencies dependencies,
                                                 BusinessLevelModifierViewModel modifier,
                                                 Guid shellId) :
                base(dependencies)
        {
            // oject that allows us to subscribe and publish messages.
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }
            _eventAggregator = eventAggregator;

            if (modifier == null)
            {
                throw new ArgumentNullException("modifier");
            }
            _modifier = modifier;
            _shellId = shellId;

            // start monitoring changes in this configuration block.
            _modifier.InitializeConfigurationBlock(typeof(MaterialCategoryConfigurationBlockElement));

            // adjust _isLocal based on CommandFeatureBlock and shell Id
            _modifier.IsLocal = MaterialManagementUIHelpers.AdjustUIModifier(_modifier.IsLocal, _shellId);
        }

        #endregion

        #region IActiveAware

        public event EventHandler IsActiveChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Get the EntityLock object
        /// </summary>
        public EntityLock EntityLock
        {
            get { return MaterialSoftLock.Instance.EntityLock; }
        }

        public MaterialSoftLock.LockingZone LockZone
        {
            get { return _lockZone; }
            protected set { _lockZone = value; }
        }

        public Guid LockOrganizationId
        {
            get { return _lockOrgId; }
            protected set { _lockOrgId = value; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (Set(ref _isActive, value))
                {
                    OnIsActiveChanged(new EventArgs());
                }
            }
        }
        
        public BusinessLevelModifierViewModel Modifier
        {
            get { return _modifier; }
        }

        /// <summary>
        /// Property to get the shell id of the shell
        /// this model is deigned to work on.
        /// </summary>
        public Guid ShellId
        {
            get { return _shellId; }
        }

        /// <summary>
        /// Gets the navigation id of the implementing view model.
        /// </summary>
        public abstract MaterialNavigationEnum MaterialNavigationId { get; }

        /// <summary>
        /// Gets the implementing view models telemetry screen name
        /// </summary>
        public abstract string TelemetryScreenName { get; }
    
        #endregion

        #region Abstract

        /// <summary>
        /// Method to enable implementing views reload from database
        /// </summary>
        public abstract void RefreshView();

        #endregion

        /// <summary>
        /// Discards the pending changes and reloads the view.
        /// </summary>
        public override void DiscardChanges()
        {
            // Rollback comes before RefreshView so the reload reads data without the discarded
            // edits; HasChanges is cleared last because the refresh may set it again.
            MMSController.DataHandle.Rollback();
            RefreshView();
            HasChanges = false;
        }

        /// <summary>
        /// Activation order: restart the stopwatch, subscribe to lock changes, take the lock, then
        /// start syncing. Deactivation reverses it so no lock notifications reach a view that no
        /// longer holds the lock.
        /// </summary>
        protected virtual void OnIsActiveChanged(EventArgs e)
        {
            if (IsActive)
            {
                // Restart rather than Start, so each active period is measured from zero and the
                // reported minutes cover only the latest visit.
                _stopWatch.Restart();

                // track changes to the lock so we can dynamically
                // update the status bar display.
                MaterialSoftLock.Instance.PropertyChanged += OnEntityLockPropertyChanged;

                // soft-lock this screen.
                MaterialSoftLock.Instance.Lock(LockZone, LockOrganizationId);
                // Initializes the status bar right after locking, so it shows the state the Lock
                // call has just produced.
                MaterialManagementUIHelpers.InitializeStatusBar(EntityLock);

                // start sync timer: check for changes made by other instances.
                if (_syncTimer == null)
                {
                    // The timer is created only when none exists, so repeated activations never
                    // stack several timers calling OnSync.
                    _syncTimer = new DispatcherTimer(_syncInterval, DispatcherPriority.Normal, OnSync,
                                                     Dispatcher.CurrentDispatcher);
                    _syncTimer.Start();
                }
            }
            else
            {
                _stopWatch.Stop();

                // The metric key is the screen's telemetry name and the value is minutes with two
                // decimals in invariant culture, so 90 seconds is sent as "1.50" whatever the
                // user's locale.
                var elapsedTimeMetrics = new Dictionary<string, string>();
                elapsedTimeMetrics.Add(TelemetryScreenName, _stopWatch.Elapsed.TotalMinutes.ToString("F2", CultureInfo.InvariantCulture));
                LormeNixTelemetry.Instance.TrackEvent(LormeNixTelemetry.Category.Materials, "Leave Materials Screen", elapsedTimeMetrics);

                // stop sync timer
                if (_syncTimer != null)
                {
                    // Stopping the timer and clearing the field lets the next activation create a
                    // fresh one.
                    _syncTimer.Stop();
                    _syncTimer = null;
                }

                // Unsubscribes before unlocking, so the unlock's own property changes do not
                // trigger a refresh or a status bar update on an inactive view.
                MaterialSoftLock.Instance.PropertyChanged -= OnEntityLockPropertyChanged;

                // Additional zones are released first; the main screen lock goes last.
                MaterialSoftLock.Instance.UnlockAllAdditionalZones();

                // soft-unlock this screen.
                MaterialSoftLock.Instance.Unlock();
            }

            // Listeners are told only after the lock and timer state has been updated for the new
            // activity.
            EventExtensions.RaiseEvent(IsActiveChanged, this, e);
        }

        /// <summary>
        /// To display a message in the Steel MMS status bar.
        /// </summary>
        protected virtual void DisplayMessageInStatusBar()
        {
            // Shell display
            IShellAware shell = this;
            if (shell != null)
            {
                string message = string.Empty;
                if (EntityLock != null)
                {
                    // Only FailToGetLock (locked by another user) or Mixed results produce a message; any other result publishes
                    // an empty message, which clears the status bar for this shell.
                    if (EntityLock.LockResult.Equals(LockResult.FailToGetLock) || EntityLock.LockResult.Equals(LockResult.Mixed))
                    {
                        message = GetSoftLockingMessage();
                    }
                }

                var args = new DisplayStatusBarMessageEventArgs(message, shell.ShellId);
                _eventAggregator.GetEvent<DisplayStatusBarMessageEvent>().Publish(args);
            }
        }

        /// <summary>
        /// To retrieve the soft locking message.
        /// </summary>
        protected virtual string GetSoftLockingMessage()
        {
            // LockResult is tested as flags here, so a combined value that includes FailToGetLock still
            // yields the message.
            if ((EntityLock == null) || ((EntityLock.LockResult & LockResult.FailToGetLock) != LockResult.FailToGetLock))
            {
                return string.Empty;
            }

            return string.Format(Resource.MMS_SoftLockingMessage, EntityLock.LockInfo);
        }

        #region Event Handlers

        /// <summary>
        /// Runs on every lock property change while the view is active.
        /// </summary>
        private void OnEntityLockPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            MaterialSoftLock.LockingZone? zone = null;
            Guid id = Guid.Empty;
            // While the entity is locked, the reset check is limited to this view's zone and
            // organization; otherwise a null zone and an empty id are passed.
            if ((EntityLock != null) && EntityLock.IsLocked)
            {
                // If the entity is locked, the update is for 
                // the view model so use its lock zone and organization.
                zone = LockZone;
                id = LockOrganizationId;
            }

            // perform a reset if needed - useful when cancelling changes.
            if (MMSController.DataHandle.CheckForReset(zone, id))
            {
                RefreshView();
            }

            // Update that status so the view knows it has been read only.
            DisplayMessageInStatusBar();

            // Re-raises EntityLock so bindings pick up the new lock state even though the property
            // returns the same shared object.
            OnPropertyChanged(() => EntityLock);
        }

        /// <summary>
        /// Timer tick. Shared data is checked only while the entity is not locked, so a view that
        /// holds the lock is not reloaded underneath its pending edits.
        /// </summary>
        private void OnSync(object sender, EventArgs args)
        {
            if ((EntityLock != null) && !EntityLock.IsLocked)
            {
                if (MMSController.DataHandle.CheckForReset(null, System.Guid.Empty))
                {
                    RefreshView();
                }
            }
        }

        #endregion
    }
}
