using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using DevExpress.Xpf.Grid;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Scheduling.UI.Dialogs
{
    /// <summary>
    /// Provides a specialized drop target validation service for bulk scheduling rows between the bulk scheduling grids
    /// </summary>
    public class BulkSchedulingDropValidator : DropTargetValidator
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor and never null afterwards, so ProcessDroppedObject can
        /// invoke it without a check.
        /// </summary>
        private readonly Action<DropInfo, IEnumerable<ICalendarDraggable>> _processDroppedObject = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates and returns a new instance of BulkSchedulingDropValidator
        /// </summary>
        /// <param name="processDroppedObject">The action method to more fully process the proper object that was dropped</param>
        public BulkSchedulingDropValidator(Action<DropInfo, IEnumerable<ICalendarDraggable>> processDroppedObject)
        {
            // A missing callback fails here at construction rather than later during a drop.
            _processDroppedObject = processDroppedObject ?? throw new ArgumentNullException("processDroppedObject");
        }

        #endregion

        #region Methods Overrides

        /// <summary>
        /// Executes logic for what to do with dropInfo.Data item once found to be in correct form to be considered scheduleable 
        /// </summary>
        /// <param name="dropInfo">The drag and drop info</param>
        public override void ProcessDroppedObject(DropInfo dropInfo)
        {
            // Starts empty so the callback always receives a list, never null, even when the
            // payload matches neither shape.
            List<ICalendarDraggable> objectForDrop = new List<ICalendarDraggable>();

            // A single dragged row arrives as the item itself, while a multi-row drag arrives as a
            // list.
            if (dropInfo.Data is ICalendarDraggable)
            {
                objectForDrop.Add(dropInfo.Data as ICalendarDraggable);
            }
            else if (dropInfo.Data is IList)
            {
                // OfType silently drops any list entries that are not ICalendarDraggable, so a
                // mixed selection passes only its draggable rows and may pass none.
                objectForDrop = (dropInfo.Data as IList).OfType<ICalendarDraggable>().ToList();
            }

            // Called even when nothing matched, so the callback must handle an empty list.
            _processDroppedObject(dropInfo, objectForDrop);
        }

        /// <summary>
        /// Checks if the original dragged object's source control and the destination target control are between bulk scheduling windows and the same calendar view model is involved.
        /// </summary>
        /// <param name="dropInfo">Drag drop info with source and target controls</param>
        /// <returns>True if the source and target controls are valid bulk scheduling controls, false otherwise</returns>
        public override bool CanAcceptPayload(DropInfo dropInfo)
        {
            // Defaults to false so any control pair other than two GridControls is rejected.
            bool canAccept = false;

            // we need information about the dragged object's source and the target
            FrameworkElement sourceControl = dropInfo.DragInfo.SourceControl;
            FrameworkElement targetControl = dropInfo.TargetControl;

            // The as-casts yield null for controls hosted outside the bulk scheduling window,
            // which the next check rejects.
            BulkSchedulingWindowViewModel sourceSchedulerViewModel = sourceControl.DataContext as BulkSchedulingWindowViewModel;
            BulkSchedulingWindowViewModel targetSchedulerViewModel = targetControl.DataContext as BulkSchedulingWindowViewModel;

            // Checking only the source for null is enough, because the inequality already rejects
            // a null target paired with a non-null source.
            if (sourceSchedulerViewModel == null || sourceSchedulerViewModel != targetSchedulerViewModel)
            {
                // Regardless of source and target controls, the host bulk scheduling view models should be the same.
                // The expectation is that today we do not support drag and drop between multiple calendars.
                return false;
            }

            // if the types are OK, let's check the source is either a source list box or our desired target.
            if (sourceControl is GridControl sourceGridControl && targetControl is GridControl targetGridControl)
            {
                // A drag from a source list into another source list matches no branch below and
                // is rejected.
                bool dragSourceFromWorkPool = sourceSchedulerViewModel.View.IsASourceItemsListControl(sourceGridControl);
                bool dragSourceFromScheduledPool = sourceSchedulerViewModel.View.IsAnItemsToProcessListControl(sourceGridControl);

                bool dropSourceIsWorkPool = targetSchedulerViewModel.View.IsASourceItemsListControl(targetGridControl);
                bool dropSourceIsScheduledPool = targetSchedulerViewModel.View.IsAnItemsToProcessListControl(targetGridControl);

                // Allowed moves: source to to-process, to-process back to source, and between
                // to-process lists. Source to source is never allowed.
                canAccept = (dragSourceFromWorkPool && dropSourceIsScheduledPool) ||
                            (dragSourceFromScheduledPool && dropSourceIsWorkPool) ||
                            (dragSourceFromScheduledPool && dropSourceIsScheduledPool);
            }

            // Reaches here false when either control is not a GridControl.
            return canAccept;
        }

        #endregion
    }
}
