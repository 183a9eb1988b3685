using System;

using Daldaren.Geometry;
using Daldaren.Shared;
using LormeNix.Persistence.Utilities;

// An entity segment's plane, its undo state and its making absolute, which no part declares: written
// from part 004's outlooker plane (it overrides them and keeps its own plane copies) and part 088
// (which makes a segment absolute, asks whether one is, and compares the planes of a truss end's
// defining segments, a wall's among them). The segment stays in this part (its hit tests name it), so
// a plane entity's own plane comes from the subclasses that know the plane contract (part 004's
// outlooker plane); here a segment's plane is the upright plane through its line.
namespace Daldaren.ServiceInterfaces
{
    public partial class EntitySegment
    {
        protected EntitySegment()
            : this(null, default(Mask), 0, default(ViewType))
        {
        }

        /// <summary>
        /// The segment of the entity's line of the given id, with what the segment is of that line
        /// beyond it, in the given view.
        /// </summary>
        public EntitySegment(ISelectable entity, Enum lineID, int extraDetail, ViewType viewType)
            : this(entity, Types.MaskDetail(lineID, lineID), 0, viewType)
        {
            SelectedEntityDetail = lineID;
            AdditionalDetail = extraDetail;
        }

        /// <summary>
        /// Whether the segment is a line of an entity (part 088 asks before it reads the entity).
        /// </summary>
        public bool IsValidEntity
        {
            get { return Entity != null; }
        }

        /// <summary>
        /// Whether the segment is a fixed line in space rather than a line of an entity.
        /// </summary>
        public bool IsAbsoluteEntitySegment
        {
            get { return absoluteSegment != null; }
        }

        /// <summary>
        /// The segment in space: a fixed line as it is; else its plan line raised onto its plane where
        /// that plane is not upright, or at height 0.
        /// </summary>
        public LineSeg3D Seg3D
        {
            get
            {
                if (absoluteSegment != null)
                    return new LineSeg3D(absoluteSegment);
                LineSeg seg = Seg2D;
                if (seg == null)
                    return null;
                Plane3D plane = PlaneEquation;
                if (plane != null && !plane.IsVertical())
                    return seg.GetProjected3DLineSeg(plane);
                return new LineSeg3D(new Point3D(seg.StartPoint, 0), new Point3D(seg.EndPoint, 0));
            }
        }

        /// <summary>
        /// The segment in space (<see cref="Seg3D"/>, under part 088's name).
        /// </summary>
        public LineSeg3D Segment3D()
        {
            return Seg3D;
        }

        /// <summary>
        /// The plane the segment stands in: the upright plane through its line (null when it has none).
        /// </summary>
        public virtual Plane3D PlaneEquation
        {
            get
            {
                LineSeg seg = absoluteSegment != null
                    ? new LineSeg(absoluteSegment.StartPoint.Point2D(), absoluteSegment.EndPoint.Point2D())
                    : Seg2D;
                if (seg == null)
                    return null;
                return new Plane3D(new Point3D(seg.StartPoint, 0), new Point3D(seg.EndPoint, 0), new Point3D(seg.StartPoint, 1));
            }
        }

        /// <summary>
        /// Makes the segment a fixed line in space where it now lies, no longer tied to its entity.
        /// </summary>
        public virtual void MakeAbsolute()
        {
            if (absoluteSegment != null)
                return;
            LineSeg3D seg = Seg3D;
            if (seg == null)
                return;
            absoluteSegment = seg;
            Entity = null;
        }

        /// <summary>
        /// Moves a fixed segment with the transform (a segment of an entity moves with its entity).
        /// </summary>
        protected virtual void TransformAbsoluteSegment(ITransform transform)
        {
            if (absoluteSegment != null)
                absoluteSegment = new LineSeg3D(transform.TransformPoint(absoluteSegment.StartPoint), transform.TransformPoint(absoluteSegment.EndPoint));
        }

        /// <summary>
        /// The segment's state for undo: its entity, line id, extra detail and fixed line.
        /// </summary>
        public virtual UndoRedoMemento GetData()
        {
            return new UndoRedoMemento(new object[] { Entity, SelectedEntityDetail, AdditionalDetail, absoluteSegment });
        }

        public virtual void SetData(UndoRedoMemento memento)
        {
            object[] state = (object[])memento.StateData;
            Entity = state[0] as ISelectable;
            SelectedEntityDetail = state[1] as Enum;
            AdditionalDetail = (int)state[2];
            absoluteSegment = state[3] as LineSeg3D;
        }
    }
}
