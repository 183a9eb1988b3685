using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// Hit tests of a collection of entities: at a point through each entity's own hit test, along a
// segment through the lines the view last drew for them (written from part 190's selection and
// input callers; no part declares them).
namespace Daldaren.ServiceInterfaces
{
    public static class EntityCollectionHitTests
    {
        /// <summary>
        /// The closest entity under the point among all kinds (part 324's gusset line type command).
        /// </summary>
        public static HitTestDetail HitTestForClosest(this EntityCollection entities, IJobPortalEx jobPortal, FPoint point)
        {
            return HitTestForClosest(entities, jobPortal, point, Mask.All);
        }

        /// <summary>
        /// The selectable entity nearest the point (the filter's lines asked for), or null when none
        /// is hit.
        /// </summary>
        public static HitTestDetail HitTestForClosest(this EntityCollection entities, IJobPortalEx jobPortal, FPoint point, Mask filter)
        {
            ViewType viewType = jobPortal.CurrentView != null ? jobPortal.CurrentView.ViewType : ViewType.None;
            HitTestDetail closest = null;
            foreach (HitTestDetail hit in HitTest(entities, viewType, point, filter, float.MaxValue))
            {
                if (closest == null || hit.ClosestDistance < closest.ClosestDistance)
                    closest = hit;
            }
            return closest;
        }

        /// <summary>
        /// Every selectable entity within the preferences' halo of the point, each with its nearest
        /// line.
        /// </summary>
        public static HitTestDetailCollection HitTestForAll(this EntityCollection entities, IJobPortalEx jobPortal, FPoint point, HitTestPreferences preferences)
        {
            ViewType viewType = jobPortal.CurrentView != null ? jobPortal.CurrentView.ViewType : ViewType.None;
            var hits = new HitTestDetailCollection();
            hits.AddRange(HitTest(entities, viewType, point, Mask.MinusOne, preferences.HaloTolerance));
            return hits;
        }

        /// <summary>
        /// Every selectable entity with a drawn line (of the filter's switches) that the segment from
        /// start to end touches.
        /// </summary>
        public static HitTestDetailCollection LineTestForAll(this EntityCollection entities, IJobPortalEx jobPortal, FPoint start, FPoint end, Mask filter)
        {
            ViewType viewType = jobPortal.CurrentView != null ? jobPortal.CurrentView.ViewType : ViewType.None;
            var test = new LineSeg(start, end);
            var hits = new HitTestDetailCollection();
            foreach (IEntity entity in entities)
            {
                EntityBase drawn = entity as EntityBase;
                ISelectable selectable = entity as ISelectable;
                if (drawn == null || selectable == null)
                    continue;
                int index = 0;
                foreach (Line line in drawn.GetLastDrawnLines())
                {
                    var segment = new LineSeg(line.Start, line.End);
                    if (filter.ContainsMaskBits(line.Mask) && segment.Distance(test) <= Units.ToleranceDistance)
                    {
                        var detail = new HitTestDetail(viewType, start, new[] { filter });
                        detail.CheckSeg(segment, line.Mask);
                        detail.ClosestEntitySegment = new EntitySegment(selectable, line.Mask, index, viewType);
                        hits.Add(detail);
                        break;
                    }
                    index++;
                }
            }
            return hits;
        }

        /// <summary>
        /// Every selectable entity that lies wholly in the box of the two corners (part 332's box
        /// selection), each with its detail.
        /// </summary>
        public static HitTestDetailCollection RectangleTestForAll(this EntityCollection entities, IJobPortalEx jobPortal, FPoint corner, FPoint oppositeCorner, Mask filter)
        {
            ViewType viewType = jobPortal.CurrentView != null ? jobPortal.CurrentView.ViewType : ViewType.None;
            var box = new FRect(corner, oppositeCorner);
            box.NormalizeRect();
            var hits = new HitTestDetailCollection();
            foreach (IEntity entity in entities)
            {
                if (!(entity is ISelectable selectable))
                    continue;
                var detail = new HitTestDetail(viewType, corner, new[] { filter });
                if (selectable.HitTestRectangle(ref detail, box, true))
                {
                    detail.ClosestEntitySegment = new EntitySegment(selectable, filter);
                    hits.Add(detail);
                }
            }
            return hits;
        }

        /// <summary>
        /// Each selectable entity's own hit test of the point (one that has none of its own tests
        /// the lines the view last drew for it), each hit within the tolerance with its segment.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<HitTestDetail> HitTest(System.Collections.Generic.IEnumerable<IEntity> entities, ViewType viewType, FPoint point, Mask filter, float tolerance)
        {
            foreach (IEntity entity in entities)
            {
                ISelectable selectable = entity as ISelectable;
                if (selectable == null)
                    continue;
                var detail = new HitTestDetail(viewType, point, new[] { filter });
                if (selectable.HitTest(ref detail) < float.MaxValue && detail.ClosestDistance <= tolerance)
                {
                    detail.ClosestEntitySegment = detail.ClosestEntitySegment ?? new EntitySegment(selectable, detail.ClosestTypeMask, 0, viewType);
                    yield return detail;
                }
            }
        }
    }

    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The entity nearest the detail's point (of the detail's requested lines), the detail then
        /// telling its line; null, the detail as it was, when none is hit.
        /// </summary>
        public static IEntity FindClosestOfType(this System.Collections.Generic.IEnumerable<IEntity> entities, ref HitTestDetail detail)
        {
            HitTestDetail closest = null;
            foreach (HitTestDetail hit in EntityCollectionHitTests.HitTest(entities, detail.ViewType, detail.RequestedSelectionPoint, detail.RequestedTypeMask, float.MaxValue))
            {
                if (closest == null || hit.ClosestDistance < closest.ClosestDistance)
                    closest = hit;
            }
            if (closest == null)
                return null;
            detail = closest;
            return closest.Entity as IEntity;
        }
    }
}
