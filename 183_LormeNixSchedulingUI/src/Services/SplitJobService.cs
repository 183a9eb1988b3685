using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.Scheduling.UI.Dialogs;

namespace LormeNix.Scheduling.UI.Services
{
    /// <summary>
    /// The split job commands of the scheduling window (home tab, day view, trips): which scheduled
    /// entries can be split, realigned or unsplit, and the split dialog over the window's entries.
    /// </summary>
    public sealed class SplitJobService
    {
        private readonly ISchedulingController _controller;
        private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;

        public SplitJobService(ISchedulingController controller, IScheduledEntityManagerBC scheduledEntityManagerBC)
        {
            _controller = controller;
            _scheduledEntityManagerBC = scheduledEntityManagerBC;
        }

        /// <summary>A scheduled entry not already part of a split can be split.</summary>
        public bool CanSplitJob(ScheduledEntity scheduledEntity)
        {
            return scheduledEntity != null && !scheduledEntity.IsSplit;
        }

        /// <summary>Only the parts of a split job can be realigned.</summary>
        public bool CanRealignSplitJob(ScheduledEntity scheduledEntity)
        {
            return scheduledEntity != null && scheduledEntity.IsSplit;
        }

        /// <summary>Only the parts of a split job can be unsplit.</summary>
        public bool CanUnSplitJob(ScheduledEntity scheduledEntity)
        {
            return scheduledEntity != null && scheduledEntity.IsSplit;
        }

        /// <summary>
        /// Opens the split dialog on the entry (by total days or by maximum units) over the window's
        /// scheduled entries; true when the user ran the split (the dialog refreshes the controller's
        /// view), false when it was cancelled or the entry cannot be split.
        /// </summary>
        public bool SplitJob(ScheduledEntity scheduledEntity, IList<IScheduledCalendarEntry> scheduledEntities)
        {
            if (!CanSplitJob(scheduledEntity))
            {
                return false;
            }

            var viewModel = new SplitJobRibbonWindowViewModel(_controller, _scheduledEntityManagerBC, scheduledEntities)
            {
                SelectedItem = scheduledEntity
            };
            var window = new SplitJobRibbonWindow { ViewModel = viewModel };
            Window owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (owner != null && !ReferenceEquals(owner, window))
            {
                window.Owner = owner;
            }

            viewModel.RequestClose += (sender, e) => window.DialogResult = e.DialogResult ?? false;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Puts the parts of the entry's split job on consecutive work days after its first part
        /// (the controller's calendar and facility) and refreshes the view where any moved.
        /// </summary>
        public SchedulingLockAndRefreshStatus RealignSplitJob(ScheduledEntity scheduledEntity)
        {
            if (!CanRealignSplitJob(scheduledEntity))
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            SchedulingLockAndRefreshStatus status = _scheduledEntityManagerBC.RealignSplitJob(scheduledEntity, _controller.Calendar, _controller.CurrentFacility.Id);
            RefreshAfterSplitChange(scheduledEntity, status);
            return status;
        }

        /// <summary>
        /// Joins the parts of the entry's split job into its first part again and refreshes the
        /// view where it did.
        /// </summary>
        public SchedulingLockAndRefreshStatus UnSplitJob(ScheduledEntity scheduledEntity)
        {
            if (!CanUnSplitJob(scheduledEntity))
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            SchedulingLockAndRefreshStatus status = _scheduledEntityManagerBC.UnsplitJob(scheduledEntity, _controller.Calendar);
            RefreshAfterSplitChange(scheduledEntity, status);
            return status;
        }

        /// <summary>A change that went through, wholly or partly, is shown: the controller refreshes the entry's view.</summary>
        private void RefreshAfterSplitChange(ScheduledEntity scheduledEntity, SchedulingLockAndRefreshStatus status)
        {
            if (status == SchedulingLockAndRefreshStatus.Success || status == SchedulingLockAndRefreshStatus.Partial)
            {
                _controller.RefreshViewAfterRefreshingSchedulingEntity(scheduledEntity, scheduledEntity.WorkStationsID, status);
            }
        }
    }
}
