/*
 * Wraps a tracking point and its definition for display and editing, sending each edit of date,
 * completion, personnel, text or selection through an ITrackingPointUpdater rather than writing
 * the tracking point directly. The constructor subscribes to the tracking point's PropertyChanged
 * and re-raises each property name as the item's own, so Cleanup has to be called to detach that
 * handler. Date edits detach the handler while the updater runs, then raise the related names and
 * RequestActiveRefresh themselves. When the definition names a selection list category, the
 * constructor builds the choices once, with a blank entry first.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using System;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Shared.Tracking
{
    public class TrackingPointItem : BaseEntity, ITrackingPointAssociateNameResolver, ITrackingDisplayWrapper, ICleanupable
    {
        private readonly ITrackingPointUpdater _trackingPointUpdater;
        private readonly TrackingPointDefinition _definition;
        private readonly TrackingPoint _trackingPoint;
        private readonly List<ApplicationSelectionListItem> _selectionListItems;
        private readonly ITrackableEntity _trackableEntity;
        /// <summary>
        /// Resolved on first use, which happens only in a date edit that goes to the updater, so
        /// the user lookup runs at most once per item.
        /// </summary>
        private readonly Lazy<Guid?> _personnelId;
        private bool _isActive;
        private string _percentDisplay;
        /// <summary>
        /// When true, date edits stay on the in-memory tracking point and never reach the updater.
        /// </summary>
        private bool _cancellable;
        /// <summary>
        /// True only while Resubmit is running; the date setter passes it on as the resubmitting
        /// flag.
        /// </summary>
        private bool _isResubmittal;
        private bool _processDependentTrackingPoints = true;

        public DateTime? TrackingPointDate
        {
            get
            {
                // The stored date is shown in local time; a null date is returned as null.
                if (_trackingPoint.TrackingPointDate.HasValue)
                    return _trackingPoint.TrackingPointDate.Value.ToLocalTime();

                return _trackingPoint.TrackingPointDate;
            }
            set
            {
                // The setter compares the incoming value with the local-time value the getter
                // returns.
                if (value != TrackingPointDate)
                {
                    // This path bypasses the updater, and because the handler is detached for the
                    // write, no change notification is forwarded for it.
                    if(_cancellable)
                    {
                        //Don't persist if it is cancellable, just simply update for the time being.
                        _trackingPoint.PropertyChanged -= TrackingPointPropertyChanged;
                        _trackingPoint.TrackingPointDate = value;
                        _trackingPoint.PropertyChanged += TrackingPointPropertyChanged;
                        return;
                    }

                    // Detached so changes the updater makes to the tracking point are not
                    // forwarded one by one; the finally re-attaches the handler even if the
                    // updater throws.
                    _trackingPoint.PropertyChanged -= TrackingPointPropertyChanged;
                    try
                    {
                        _trackingPointUpdater.SetTrackingPointDate(_definition, _trackingPoint, _trackableEntity, this,
                            value, _processDependentTrackingPoints, _personnelId.Value, resubmitting: _isResubmittal);
                    }
                    finally
                    {
                        _trackingPoint.PropertyChanged += TrackingPointPropertyChanged;
                    }
                    // These are raised only when the updater returns without throwing, and they
                    // report the date together with the fields that can follow from it.
                    OnPropertyChanged("TrackingPointDate");
                    OnPropertyChanged("IsCompleted");
                    OnPropertyChanged("PersonnelId");
                    OnPropertyChanged("PercentCompleted");
                    // Asks subscribers to recompute which item is active.
                    RequestActiveRefresh.RaiseEvent(this, EventArgs.Empty);
                }
            }
        }

        public bool IsCompleted
        {
            get { return _trackingPoint.IsCompleted; }
            set
            {
                if (value != _trackingPoint.IsCompleted)
                {
                    // The busy cursor is reset in the finally even if the updater throws.
                    Mouse.OverrideCursor = Cursors.AppStarting;
                    try
                    {
                        // The last argument tells the updater whether the point already has a
                        // date. No OnPropertyChanged is raised here, so any notification arrives
                        // only through the tracking point subscription.
                        _trackingPointUpdater.SetTrackingPointCompletion(_trackingPoint, _trackableEntity, this,
                            value, _trackingPoint.TrackingPointDate.HasValue);

                        RequestActiveRefresh.RaiseEvent(this, EventArgs.Empty);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        public Guid? PersonnelId
        {
            get { return _trackingPoint.PersonnelId; }
            set
            {
                // Same pattern as IsCompleted: an equal value does nothing, and a new one goes to
                // the updater under a busy cursor.
                if (value != _trackingPoint.PersonnelId)
                {
                    Mouse.OverrideCursor = Cursors.AppStarting;
                    try
                    {
                        _trackingPointUpdater.SetTrackingPointUser(_trackingPoint, _trackableEntity, this, value);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        public string TextEntry
        {
            get { return _trackingPoint.TextEntry; }
            set
            {
                // A string equal to the current entry is not sent to the updater.
                if (value != _trackingPoint.TextEntry)
                {
                    Mouse.OverrideCursor = Cursors.AppStarting;
                    try
                    {
                        _trackingPointUpdater.SetTrackingPointTextEntry(_trackingPoint, _trackableEntity, this, value);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        public Guid? SelectionListId
        {
            get { return _trackingPoint.SelectionListId; }
            set
            {
                // Same pattern as the other setters; Guid.Empty is the id of the blank entry in
                // SelectionListItems.
                if (value != _trackingPoint.SelectionListId)
                {
                    Mouse.OverrideCursor = Cursors.AppStarting;
                    try
                    {
                        _trackingPointUpdater.SetTrackingPointSelection(_trackingPoint, _trackableEntity, this, value);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        public byte? PercentCompleted
        {
            get { return _trackingPoint.PercentCompleted; }
            set
            {
                // Writes straight to the tracking point without the updater and raises the change
                // even when the value is unchanged.
                _trackingPoint.PercentCompleted = value;
                OnPropertyChanged("PercentCompleted");
            }
        }

        public string PercentDisplay
        {
            get { return _percentDisplay; }
            set { Set(ref _percentDisplay, value); }
        }

        public byte ListOrder { get { return _definition.ListOrder; } }
        public string Name { get { return _definition.Name; } }

        /// <summary>
        /// Null when the definition has no selection list category.
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> SelectionListItems { get { return _selectionListItems; } }

        public TrackingPointDefinition Definition { get { return _definition; } }

        public TrackingPoint TrackingPoint { get { return _trackingPoint; } }

        public bool IsActive
        {
            get { return _isActive; }
            set { Set(ref _isActive, value); }
        }

        public Guid TrackingPointId
        {
            get { return _trackingPoint.Id; }
        }

        public bool IsRestrictor
        {
            // Evaluated by RestrictionService on every read; nothing is cached.
            get { return RestrictionService.Instance.IsRestrictorTrackingPoint(TrackingPoint); }
        }

        public bool IsResubmitter
        {
            get { return _definition.IsResubmitter; }
        }

        public event EventHandler RequestActiveRefresh;

        public TrackingPointItem(TrackingPointDefinition definition,
            TrackingPoint trackingPoint,
            ITrackingPointUpdater trackingPointUpdater,
            ITrackableEntity trackableEntity,
            bool processDependentTrackingPoints = true,
            bool cancellable = false)
        {
            _trackingPoint = trackingPoint;
            // This subscription is what forwards the tracking point's notifications; Cleanup
            // removes it.
            _trackingPoint.PropertyChanged += TrackingPointPropertyChanged;
            _trackingPointUpdater = trackingPointUpdater;
            _personnelId = new Lazy<Guid?>(GetCurrentUserPersonnelId);
            _definition = definition;
            _trackableEntity = trackableEntity;
            _processDependentTrackingPoints = processDependentTrackingPoints;
            _cancellable = cancellable;

            // Without a category the list stays null.
            if(_definition.SelectionListCategoryId.HasValue)
            {
                _selectionListItems = new List<ApplicationSelectionListItem>();

                // The leading empty choice has id Guid.Empty and an empty value.
                var emptySelectionListItem = new ApplicationSelectionListItem(Guid.Empty);
                emptySelectionListItem.Value = string.Empty;
                _selectionListItems.Add(emptySelectionListItem);

                var theSelectionListCategory = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>()
                    .Get(_definition.SelectionListCategoryId.Value);

                // Only active items are appended, sorted by ItemOrder, after the blank entry;
                // items with orders 2 and 1 give blank, 1, 2.
                _selectionListItems.AddRange(theSelectionListCategory.ApplicationSelectionListItems
                    .Where(item => item.IsActive)
                    .OrderBy(item => item.ItemOrder));

            }
        }

        /// <summary>
        /// Clears the stored date, then assigns the old date back through the property. The setter
        /// compares the old date with the now-null getter result, sees a change, and reaches the
        /// updater with resubmitting true, unless the item is cancellable.
        /// </summary>
        public void Resubmit()
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                _isResubmittal = true;

                var oldDate = _trackingPoint.TrackingPointDate;
                _trackingPoint.TrackingPointDate = null;
                try
                {
                    TrackingPointDate = oldDate;
                }
                catch
                {
                    // On failure the original date is put back before the exception is rethrown.
                    _trackingPoint.TrackingPointDate = oldDate;
                    throw;
                }
            }
            finally
            {
                // Reset in the finally so later date edits are not treated as resubmittals.
                _isResubmittal = false;
                Mouse.OverrideCursor = null;
            }
        }

        public void Cleanup()
        {
            // Drops every RequestActiveRefresh subscriber and detaches from the tracking point, so
            // the tracking point no longer holds a reference to this item through that handler.
            RequestActiveRefresh = null;
            _trackingPoint.PropertyChanged -= TrackingPointPropertyChanged;
        }

        #region ITrackingPointAssociateNameResolver Implementation

        public string ResolveAssociateName(Guid associateId)
        {
            // Searches the selection list by id: Guid.Empty matches the blank entry and gives an
            // empty string, and an id not in the list gives null.
            var theValue = _selectionListItems
                .FirstOrDefault(i => i.Id == associateId);

            if (theValue != null)
                return theValue.Value;

            return null;
        }

        #endregion

        private void TrackingPointPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Looks up the logged-in user by id and returns null when no user is found.
        /// </summary>
        private Guid? GetCurrentUserPersonnelId()
        {
            var currentUser =
                ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>()
                .Get(LogonAPI.Instance.CurrentlyLoggedInUserId);

            if (currentUser != null)
                return currentUser.PersonnelId;

            return null;
        }
    }
}
