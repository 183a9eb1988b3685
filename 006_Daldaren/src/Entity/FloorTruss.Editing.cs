// How the floor truss is edited and shown among others (its ends dragged, its related trusses, its
// dependencies, its hatching and cassette), which no file of the part holds: written from the
// contracts its class names, as parts 004, 195 and 202 write theirs.
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        private ContactSurfaceCollection alternativeContactSurfaces;

        /// <summary>
        /// The truss takes alternative contact surfaces when it has been given them.
        /// </summary>
        public bool IsEligible
        {
            get { return alternativeContactSurfaces != null; }
        }

        public ContactSurfaceCollection AlternativeContactSurfaces
        {
            get { return alternativeContactSurfaces; }
            set { alternativeContactSurfaces = value; }
        }

        /// <summary>
        /// The cassette that holds the truss, or null.
        /// </summary>
        public IEntity ParentCassette
        {
            get { return FindParent<ICassette>() as IEntity; }
        }

        /// <summary>
        /// A colour scheme fills the truss's plan outline, laid along the truss.
        /// </summary>
        public ColorizationSchemeArgs Args
        {
            get { return new ColorizationSchemeArgs { Region = new HatchRegion(PlanPolygon), RefSeg = RefSegment }; }
        }

        /// <summary>
        /// The trusses keyed to this one: selecting the truss selects them with it.
        /// </summary>
        public EntityCollection GetRelatedSelectables()
        {
            var related = new EntityCollection();
            foreach (KeyFloorTrussDetail key in TrussDetails.OfType<KeyFloorTrussDetail>())
            {
                IEntity other = (key.CorrespondingKeyDetail as IEntity)?.Parent as IEntity;
                if (other != null && other != this && !related.Contains(other))
                {
                    related.Add(other);
                }
            }
            return related;
        }

        /// <summary>
        /// Drags one end of the truss (0 its start, 1 its end); a drag that leaves no usable length
        /// is refused and the truss stays as it was.
        /// </summary>
        public bool DragDropMovePointTransform(int pointIndex, ITransform transform)
        {
            if (pointIndex != 0 && pointIndex != 1)
            {
                return false;
            }

            LineSeg refSegment = RefSegment;
            FPoint start = pointIndex == 0 ? transform.TransformPoint(refSegment.StartPoint) : refSegment.StartPoint;
            FPoint end = pointIndex == 1 ? transform.TransformPoint(refSegment.EndPoint) : refSegment.EndPoint;
            if (!UpdateReferenceSegment(new LineSeg(start, end), null, null))
            {
                return false;
            }

            Parent.EntityChanged(this, EntityChangeType.NeedsRegenerated);
            return true;
        }

        /// <summary>
        /// The structurals the truss's details are made against (its supports, strongbacks and
        /// keyed trusses).
        /// </summary>
        public IEntity[] Dependencies
        {
            get
            {
                return TrussDetails.Select(d => d.ConnectionObject).OfType<IEntity>().Distinct().ToArray();
            }
        }

        /// <summary>
        /// The truss is redone when one of the structurals its details are made against changes or
        /// goes.
        /// </summary>
        public bool DependenciesChanged(IEntityChangeToken[] changes)
        {
            IEntity[] dependencies = Dependencies;
            return changes.Any(change => dependencies.Contains(change.EntityChanged));
        }

        /// <summary>
        /// Points each detail made against a replaced structural at its replacement.
        /// </summary>
        public DependencyReplacementResult ReplaceDependencies(DependencyMap dependencyMap)
        {
            DependencyReplacementResult result = DependencyReplacementResult.Unchanged;
            foreach (FloorTrussDetail detail in TrussDetails.OfType<FloorTrussDetail>())
            {
                if (dependencyMap.Contains(detail.ConnectionObject))
                {
                    var replacement = dependencyMap[detail.ConnectionObject] as IStructural;
                    if (replacement == null)
                    {
                        return DependencyReplacementResult.InvalidDependency;
                    }
                    detail.ConnectionObject = replacement;
                    result = DependencyReplacementResult.Continue;
                }
            }
            return result;
        }
    }
}
