/*
 * Backs a review dialog that lists the tracking points changed by a date move, grouped under their
 * tracking point definition groups. The constructor builds a tree of TrackingPointGroup wrappers
 * and pairs each snapshot item shown in the grid with an item built over the real tracking point.
 * Edits go to the snapshots. OK copies changed dates onto the paired items and closes with true.
 * Cancel and the window's close button ask for confirmation whenever any snapshot date differs
 * from its pair. The title joins a resource string with the owner's reference, which is fetched
 * through the scheduled entity manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Shared.Tracking;
using Prism.Commands;
using LormeNix.Management.Common.UI;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using LormeNix.Reporting.UI.SelectionAPI;

namespace LormeNix.Projects.UI.Dialogs
{
    public class DateMoverReviewDialogViewModel : EmptyViewModel
    {
        private readonly IUnityContainer _container;
        private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand<CancelEventArgs> _xButtonClickedCommand;
        private readonly DelegateCommand _okCommand;
        private readonly ObservableCollection<TrackingPointGroup> _trackingPointGroups = new ObservableCollection<TrackingPointGroup>();
        /// <summary>
        /// Maps each snapshot item shown in the grid (key) to the item created over the real
        /// tracking point (value). CreateWrapperForGroup fills it, and both OnOkBtnClicked and
        /// CheckIfAnyTrackingPointModified read it.
        /// </summary>
        private readonly Dictionary<TrackingPointItem, TrackingPointItem> _snapShotTrackingPointItems = new Dictionary<TrackingPointItem, TrackingPointItem>();
        private readonly IEnumerable<TrackingPoint> _modifiedTrackingPoints;
        private readonly Dictionary<Guid, DateTime?> _previousDatesOfAffectedTPs;
        private readonly string _title;
        private readonly TrackingPointMessenger _trackingPointMessenger;
        private readonly IReportingSelectionApi _reportingSelectionApi;
        private readonly ReportingContextBuilder _reportingContextBuilder;

        public DateMoverReviewDialogViewModel(IUnityContainer container, IScheduledEntityManagerBC scheduledEntityManagerBC, IEnumerable<TrackingPoint> modifiedTrackingPoints, Dictionary<Guid, DateTime?> previousDatesOfAffectedTPs, ITrackableEntity trackableEntity, TrackingPointMessenger messenger, AuditManager auditManager, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder)
        {
            // A null or empty sequence throws here, so the later First() calls in GetJobReference
            // and SetupTrackingPointCollection always find an element.
            if (modifiedTrackingPoints == null || !modifiedTrackingPoints.Any())
                throw new ApplicationException("There's no tracking point modified and no need to open review dialog. ");

            _container = container;
            _scheduledEntityManagerBC = scheduledEntityManagerBC;
            _modifiedTrackingPoints = modifiedTrackingPoints;
            _previousDatesOfAffectedTPs = previousDatesOfAffectedTPs;

            _cancelCommand = new DelegateCommand(OnCancelClicked);
            _xButtonClickedCommand = new DelegateCommand<CancelEventArgs>(OnXButtonClicked);
            _okCommand = new DelegateCommand(OnOkBtnClicked);
            _trackingPointMessenger = messenger;
            _reportingSelectionApi = reportingSelectionApi;
            _reportingContextBuilder = reportingContextBuilder;
            // Builds the groups and the snapshot map before the view binds to TrackingPointGroups.
            // It also resolves one ITrackingPointUpdater per group from the container.
            SetupTrackingPointCollection(trackableEntity, auditManager);

            // If the owner cannot be found or its type is not handled, GetJobReference returns an
            // empty string, so the title ends with " - " and nothing after it.
            _title = $"{LormeNix.ProjectManagement.Resources.Resource.DateMoverDialog_Title} - {GetJobReference()}";
        }

        public string Title
        {
            get { return _title; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public ICommand XButtonClickedCommand
        {
            get { return _xButtonClickedCommand; }
        }

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }

        public IEnumerable<TrackingPointGroup> TrackingPointGroups
        {
            get { return _trackingPointGroups; }
        }

        /// <summary>
        /// Exposes the dictionary exactly as it was passed to the constructor.
        /// </summary>
        public Dictionary<Guid, DateTime?> PreviousDatesOfAffectedTrackingPoints
        {
            get { return _previousDatesOfAffectedTPs; }
        }

        /// <summary>
        /// Try to get the reference of its ITrackableEntity.
        /// </summary>
        /// <returns></returns>
        private string GetJobReference()
        {
            var reference = string.Empty;

            // Only the first modified tracking point's owner is looked up.
            // SetupTrackingPointCollection likewise takes the business level from the first
            // element.
            var trackingPoint = _modifiedTrackingPoints.First();
            var itrackableEntity = _scheduledEntityManagerBC.GetTrackableEntity(trackingPoint.OwnerType, trackingPoint.OwnerDbId);
            if (itrackableEntity != null)
            {
                // The owner type decides the cast. The four group types all cast to
                // StructureGroup, Items uses Name instead of Reference, and any other type keeps
                // the empty string.
                if (trackingPoint.OwnerType == BusinessObjectType.OrderTransactions)
                    reference = ((OrderTransaction)itrackableEntity).Reference;
                else if (trackingPoint.OwnerType == BusinessObjectType.Structures)
                    reference = ((Structure)itrackableEntity).Reference;
                else if (trackingPoint.OwnerType == BusinessObjectType.InvoiceGroup)
                    reference = ((InvoiceGroup)itrackableEntity).Reference;
                else if (trackingPoint.OwnerType == BusinessObjectType.StructureGroup || trackingPoint.OwnerType == BusinessObjectType.MasterGroup ||
                    trackingPoint.OwnerType == BusinessObjectType.CandidateGroup || trackingPoint.OwnerType == BusinessObjectType.ArchivedGroup)
                {
                    reference = ((StructureGroup)itrackableEntity).Reference;
                }
                else if (trackingPoint.OwnerType == BusinessObjectType.Items)
                {
                    reference = ((Item)itrackableEntity).Name;
                }
            }

            return reference;
        }

        private void OnCancelClicked()
        {
            // With no date differences the dialog closes at once. Otherwise any answer other than
            // Yes keeps it open.
            if (CheckIfAnyTrackingPointModified())
            {
                if (CancelConfirmation() != MessageBoxEx.ResultValue.Yes)
                    return;
            }

            // False tells the requester the dialog was cancelled, so no dates were copied back.
            OnRequestClose(false);
        }

        private void OnXButtonClicked(CancelEventArgs e)
        {
            // Handles the window closing. Here only an explicit Cancel answer sets e.Cancel; Yes
            // and No both let the window close, unlike the Cancel button, where No keeps it open.
            if (CheckIfAnyTrackingPointModified())
            {
                if (CancelConfirmation() == MessageBoxEx.ResultValue.Cancel)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the date change back to UI of TrackingPoints.
        /// </summary>
        private void OnOkBtnClicked()
        {
            // Keys are the snapshot items the user edited; values are the items over the real
            // tracking points.
            foreach (var trackingPointItem in _snapShotTrackingPointItems.Keys)
            {
                var duplicatedTPItem = _snapShotTrackingPointItems[trackingPointItem];
                var trackingPointDate = trackingPointItem.TrackingPoint.TrackingPointDate;
                var duplicatedTPDate = duplicatedTPItem.TrackingPoint.TrackingPointDate;

                // Only differing dates are written, through the item's TrackingPointDate setter
                // after converting to local time. A null snapshot date stays null because of the
                // ?. operator.
                if (trackingPointDate != duplicatedTPDate)
                    duplicatedTPItem.TrackingPointDate = trackingPointItem.TrackingPoint.TrackingPointDate?.ToLocalTime();
            }

            OnRequestClose(true);
        }

        private MessageBoxEx.ResultValue CancelConfirmation()
        {
            return MessageBoxEx.ShowConfirmationMessage(LormeNix.ProjectManagement.Resources.Resource.DateMoverDialog_CancelChanges);
        }

        private void SetupTrackingPointCollection(ITrackableEntity trackableEntity, AuditManager auditManager)
        {
            _trackingPointGroups.Clear();

            // This is a deferred LINQ query, so every Contains call below enumerates
            // _modifiedTrackingPoints again.
            var involvedTPDIds = _modifiedTrackingPoints.Select(tp => tp.TrackingPointDefinitionId);

            // Keeps a parent group only if its own TrackingPointDefinitions include an involved
            // id, then sorts by ListOrder. A match that sits only in a subgroup does not qualify
            // the parent group.
            var groupDefinitions = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionGroupManagerBC, TrackingPointDefinitionGroup>().GetParentGroupsForBusinessLevel(_modifiedTrackingPoints.First().OwnerType)
                .Where(group => group.TrackingPointDefinitions.Any(x => involvedTPDIds.Contains(x.Id)))
                .OrderBy(x => x.ListOrder)
                .ToList();

            // Clear previous records snapshot to avoid duplications.
            _snapShotTrackingPointItems.Clear();

            foreach (var groupDefinition in groupDefinitions)
            {
                var groupWrapper = CreateWrapperForGroup(groupDefinition, involvedTPDIds, trackableEntity, auditManager);

                // A group whose Children is empty is left out. Kept groups start expanded so the
                // changes are visible at once.
                if (groupWrapper.Children.Any())
                {
                    groupWrapper.IsExpanded = true;
                    _trackingPointGroups.Add(groupWrapper);
                }
            }
        }

        private TrackingPointGroup CreateWrapperForGroup(TrackingPointDefinitionGroup groupDefinition, IEnumerable<Guid> involvedTPDIds, ITrackableEntity trackableEntity, AuditManager auditManager)
        {
            var group = new TrackingPointGroup(groupDefinition);
            var tpDefinitions = groupDefinition.TrackingPointDefinitions.Where(tpd => involvedTPDIds.Contains(tpd.Id));
            // Resolves one updater for the whole group, overriding its constructor arguments. A
            // null auditManager falls back to one resolved from the container.
            var trackingPointUpdater = _container.Resolve<ITrackingPointUpdater>(
                new ParameterOverride("auditManager", auditManager ?? _container.Resolve<AuditManager>()),
                new ParameterOverride("messenger", _trackingPointMessenger),
                new ParameterOverride("reportingSelectionApi", _reportingSelectionApi),
                new ParameterOverride("reportingContextBuilder", _reportingContextBuilder)
                );

            foreach (var trackingPointDefinition in tpDefinitions)
            {
                // Takes the first modified tracking point for this definition. A second one with
                // the same definition id would be ignored.
                var trackingPoint = _modifiedTrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == trackingPointDefinition.Id);

                // Skips definitions in the group that have no modified tracking point.
                if (trackingPoint == null)
                    continue;

                // Builds the item over the real tracking point with dependent processing and
                // cancellation turned off. A null trackableEntity is wrapped in
                // NullInjectionParameterValue so the override still injects null rather than being
                // left unresolved.
                var originalTrackingPointItem = _container.Resolve<TrackingPointItem>(
                    new ParameterOverride("definition", trackingPointDefinition),
                    new ParameterOverride("trackingPoint", trackingPoint),
                    new ParameterOverride("trackableEntity", trackableEntity == null ? (object)new NullInjectionParameterValue<ITrackableEntity>() : new InjectionParameter(trackableEntity)),
                    new ParameterOverride("trackingPointUpdater", trackingPointUpdater),
                    new ParameterOverride("processDependentTrackingPoints", false),
                    new ParameterOverride("cancellable", false)
                );
                originalTrackingPointItem.IsActive = true;

                // The snapshot item is built over the object returned by ShallowClone. Edits in
                // the grid land here, and the paired original item changes only when OK copies the
                // date across.
                var snapShotTrackingPointItem = new TrackingPointItem(trackingPointDefinition, (TrackingPoint)trackingPoint.ShallowClone(), null, null, true)
                {
                    IsActive = true
                };

                group.TrackingPoints.Add(snapShotTrackingPointItem);
                // Dictionary.Add throws on a duplicate key, but each snapshot is a newly created
                // item, so keys never repeat.
                _snapShotTrackingPointItems.Add(snapShotTrackingPointItem, originalTrackingPointItem);
            }

            // Recurses with the same id filter and arguments. Each subgroup resolves its own
            // updater, and empty subgroups are dropped just as top-level groups are.
            foreach (var subGroupDefinition in groupDefinition.SubGroups)
            {
                var subGroupWrapper = CreateWrapperForGroup(subGroupDefinition, involvedTPDIds, trackableEntity, auditManager);

                if (subGroupWrapper.Children.Any())
                {
                    subGroupWrapper.IsExpanded = true;
                    group.SubGroups.Add(subGroupWrapper);
                }
            }

            return group;
        }

        private bool CheckIfAnyTrackingPointModified()
        {
            // Returns true on the first pair whose dates differ. The XOR catches a date on one
            // side only; for example, a null snapshot date against a set original date counts as
            // modified. When both are null the pair counts as equal, and otherwise the values are
            // compared directly.
            bool isModified = _snapShotTrackingPointItems.Any(pair =>
                {
                    var dupTP = pair.Key.TrackingPoint.TrackingPointDate;
                    var originalTP = pair.Value.TrackingPoint.TrackingPointDate;

                    if ((dupTP == null) ^ (originalTP == null))
                        return true;
                    else if (dupTP == null)
                        return false;
                    else
                        return dupTP.Value != originalTP.Value;
                });

            return isModified;
        }
    }
}
