/*
 * Decides whether a drag-and-drop onto the scheduling calendar is accepted, and passes the dropped
 * payload on to callbacks supplied by the caller. Each decision depends on the controller's
 * IsTripsShowing flag. In the normal mode, schedule items and servicing periods are accepted and
 * go to the object callback. In trip mode, only Trip payloads are accepted and they go to the
 * optional trip callback. Before invoking either callback, a single dropped item or a dropped list
 * is turned into a list.
 */
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Common.UI.CalendarScheduler;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Scheduling.UI.Main
{
    public class SchedulingDropValidator : DropTargetValidator
    {
        /// <summary>
        /// Supplies the trip-mode flag, the current facility calendar and the archive and
        /// permission checks that all three overrides rely on.
        /// </summary>
        private readonly ISchedulingController _controller;

        private readonly Action<DropInfo, IEnumerable<ICalendarDraggable>> _processDroppedObject;
        /// <summary>
        /// Optional; when it is null, drops made in trip mode reach no callback.
        /// </summary>
        private readonly Action<DropInfo, IEnumerable<Trip>> _processDroppedTrips;

        /// <summary>
        /// The controller and the object callback are required and throw ArgumentNullException when
        /// null, while the trip callback may be left out.
        /// </summary>
        public SchedulingDropValidator(ISchedulingController controller, Action<DropInfo, IEnumerable<ICalendarDraggable>> processDroppedObject, Action<DropInfo, IEnumerable<Trip>> processDroppedTrips = null)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }
            if (processDroppedObject == null)
            {
                throw new ArgumentNullException(nameof(processDroppedObject));
            }

            _controller = controller;
            _processDroppedObject = processDroppedObject;
            _processDroppedTrips = processDroppedTrips;
        }                

        /// <summary>
        /// Starts from true and only changes the answer when trips are hidden, the drop crosses
        /// controls, both DataContexts are CalendarItem cells and both cells fall on the same
        /// calendar date.
        /// </summary>
        public override bool IsNeedToHandle(DropInfo dropInfo)
        {
            bool isNeedToHandle = true;

            var sourceControl = dropInfo.DragInfo.SourceControl;
            var targetControl = dropInfo.TargetControl;

            if (!_controller.IsTripsShowing.Value && sourceControl != targetControl )
            {
                var sourceObject = sourceControl.DataContext as CalendarItem;
                if (sourceObject != null)
                {
                    var target = targetControl.DataContext as CalendarItem;
                    if (target != null)
                    {
                        // Comparing only the Date parts ignores time of day, so 09:00 and 17:00 on
                        // the same day count as the same cell date.
                        if (sourceObject.Date.Date == target.Date.Date)
                        {
                            // Only the first scheduled item in the source cell is looked at.
                            var scheduleItem = sourceObject.ScheduledItems.FirstOrDefault() as ScheduledEntity;

                            // A same-day drop is handled only for an item from a facility other
                            // than the calendar's current one that is not archived or purged, e.g.
                            // an item of facility 5 on the facility 5 calendar gives false.
                            isNeedToHandle = scheduleItem != null && scheduleItem.FacilitiesID != _controller.FacilityCalendar.FacilitiesId && !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(scheduleItem);                             
                        }
                    }   
                }
            }

            return isNeedToHandle;
        }

        public override void ProcessDroppedObject(DropInfo dropInfo)
        {
            if (!_controller.IsTripsShowing.Value)
            {
                List<ICalendarDraggable> dropped = new List<ICalendarDraggable>();
                // A single draggable becomes a one-item list, a list keeps only its
                // ICalendarDraggable elements, and any other payload gives an empty list that is
                // still passed to the callback.
                if (dropInfo.Data is ICalendarDraggable i)
                {
                    dropped.Add(i);
                }
                else if (dropInfo.Data is IList items)
                {
                    dropped = items.OfType<ICalendarDraggable>().ToList();
                }

                _processDroppedObject.Invoke(dropInfo, dropped);
            }
            else if (_processDroppedTrips != null)
            {
                List<Trip> dropped = new List<Trip>();
                if (dropInfo.Data is Trip trip)
                {
                    dropped.Add(trip);
                }
                else if (dropInfo.Data is IList items)
                {
                    dropped.AddRange(items.OfType<Trip>());
                }
                
                // Built the same way as the object list, so it may also be empty.
                _processDroppedTrips.Invoke(dropInfo, dropped);
            }
        }

        public override bool CanAcceptPayload(DropInfo dropInfo)
        {
            FrameworkElement sourceControl = dropInfo.DragInfo.SourceControl;
            FrameworkElement targetControl = dropInfo.TargetControl;

            // Drops that the controller does not see as moving between scheduling components are
            // refused before any type check.
            if (!_controller.IsDragDropBetweenSchedulingComponents(dropInfo))
            {
                return false;
            }

            object data = dropInfo.Data;
            // For a list payload only its first element decides; an empty list stays a list,
            // matches none of the types below and is refused.
            if (data is IList list && list.Count > 0)
            {
                data = list[0];
            }

            if (!_controller.IsTripsShowing.Value)
            {
                if (data is IScheduleItemInfo scheduleItem)
                {
                    // Archived or purged items are refused before any permission check.
                    if (_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(scheduleItem))
                    {
                        return false;
                    }

                    //verify access rights
                    if (scheduleItem is ScheduledEntity)
                    {
                        // The same DataContext on source and target means a move inside one
                        // calendar item, which is accepted without a permission check.
                        if (sourceControl.DataContext == targetControl.DataContext) //we already have internal logic to allow drag and drop inside on calendaritem
                        {
                            return true;
                        }
                        else
                        {
                            return _controller.CheckPermissions(scheduleItem, CalendarTriggerType.ScheduleTrigger);
                        }
                    }

                    // Any other schedule item is accepted only if it is a SchedulableEntity and
                    // the schedule-trigger permission check passes.
                    return scheduleItem is SchedulableEntity && _controller.CheckPermissions(scheduleItem, CalendarTriggerType.ScheduleTrigger);
                }

                // Servicing periods are accepted with no archive or permission check.
                if (data is ServicingPeriod)
                {
                    return true;
                }

                return false;
            }

            // In trip mode only Trip payloads are accepted, and only onto a target whose
            // DataContext is a SchedulingDetailsViewModel or a CalendarItem.
            return data is Trip && (targetControl.DataContext is SchedulingDetailsViewModel || targetControl.DataContext is CalendarItem);
        }
    }
}
