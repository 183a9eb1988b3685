using System;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// Snaps the cursor and picks to the lines the view drew (written from part 190's callers; no part
// declares it).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Snaps a manager's input to the ends and lines of what the current view drew.
    /// </summary>
    public class SnappingHelper
    {
        public SnappingHelper(EntityManagerBase manager)
        {
            JobPortal = manager.JobPortal;
        }

        public SnappingHelper(IJobPortalEx jobPortal)
        {
            JobPortal = jobPortal;
        }

        public IJobPortalEx JobPortal { get; }

        /// <summary>
        /// The lines snapped to.
        /// </summary>
        public Mask ValidSnapsMask { get; set; } = Mask.MinusOne;

        /// <summary>
        /// The point the input runs from, or null.
        /// </summary>
        public FPoint StartingPoint { get; set; }

        /// <summary>
        /// Moves the cursor to the input point, snapped when the cursor snaps and a drawn line's end
        /// or line is within the pick distance.
        /// </summary>
        public bool MouseMove(UserInput info)
        {
            InteractiveCursorPrimitive cursor = JobPortal.Cursor;
            FPoint snapped = null;
            cursor.Snapped = cursor.WantSnapping && TrySnap(info, out snapped);
            if (cursor.Snapped)
                cursor.WorldSnapOrig = snapped;
            cursor.WorldPointEnd = cursor.Snapped ? snapped : info.Point;
            JobPortal.SetCursorChanged();
            return true;
        }

        /// <summary>
        /// The point a left click picks (snapped where it can be); false for any other button.
        /// </summary>
        public bool MouseButton(UserInput info, out FPoint point)
        {
            point = null;
            if (!info.LeftButtonDown)
                return false;
            FPoint snapped;
            point = TrySnap(info, out snapped) ? snapped : info.Point;
            return true;
        }

        private bool TrySnap(UserInput info, out FPoint snapped)
        {
            snapped = null;
            if (info.Point == null)
                return false;
            LineSeg line;
            EntitySegment segment;
            if (!GetSnapLine(info, JobPortal, ValidSnapsMask, null, true, out line, out segment))
                return false;
            SnappingAndSelectionSettings settings = JobPortal.SnappingAndSelectionSettings;
            bool endSnap = settings == null || settings.EndPointSnap;
            FPoint nearestEnd = line.StartPoint.Distance(info.Point) <= line.EndPoint.Distance(info.Point) ? line.StartPoint : line.EndPoint;
            if (endSnap && nearestEnd.Distance(info.Point) <= info.Tolerance)
                snapped = nearestEnd;
            else if (settings == null || settings.LineSnap)
                snapped = line.ConstrainPoint(info.Point, true);
            return snapped != null;
        }

        /// <summary>
        /// The drawn line of the current view nearest the input point within the pick distance, of
        /// the given switches and entity types (any type when null), only of visible lines when
        /// asked; false when there is none.
        /// </summary>
        public static bool GetSnapLine(UserInput info, IJobPortalEx jobPortal, Mask mask, Type[] validTypes, bool visibleOnly, out LineSeg snapLine, out EntitySegment entitySegment)
        {
            snapLine = null;
            entitySegment = null;
            if (info.Point == null)
                return false;
            float closest = info.Tolerance;
            Mask visible = jobPortal.CurrentView != null ? jobPortal.CurrentView.VisibiltyMask : Mask.MinusOne;
            foreach (IEntity entity in jobPortal.GetAllSelectablesInCurrentView())
            {
                EntityBase drawn = entity as EntityBase;
                ISelectable selectable = entity as ISelectable;
                if (drawn == null || selectable == null)
                    continue;
                if (validTypes != null && !validTypes.Any(t => t.IsInstanceOfType(entity)))
                    continue;
                int index = 0;
                foreach (Line line in drawn.GetLastDrawnLines())
                {
                    if (mask.ContainsMaskBits(line.Mask) && (!visibleOnly || visible.ContainsMaskBits(line.Mask)))
                    {
                        var segment = new LineSeg(line.Start, line.End);
                        float distance = segment.ConstrainPoint(info.Point, true).Distance(info.Point);
                        if (distance <= closest)
                        {
                            closest = distance;
                            snapLine = segment;
                            entitySegment = new EntitySegment(selectable, line.Mask, index, info.ViewType);
                        }
                    }
                    index++;
                }
            }
            return snapLine != null;
        }
    }
}
