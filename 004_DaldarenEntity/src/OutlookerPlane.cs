/*
 * Holds a reference to a selected roof plane and answers for its plane equation, overhang segment
 * and cantilever segment. While the selected entity is an IPlane, the getters build new values
 * from that live plane. Otherwise they return a snapshot that MakeAbsolute captures. The snapshot
 * is carried through undo/redo mementos, the copy constructor and transforms, so a detached
 * segment keeps its geometry.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.Persistence.Utilities;

using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Materials;
using Daldaren.Shared;


namespace Daldaren.Entity
{
    [Serializable]
    public class OutlookerPlane : EntitySegment, IPlaneReference
    {
        /// <summary>
        /// Snapshot filled by MakeAbsolute. The getters use it only when no IPlane is selected, and
        /// it stays null until MakeAbsolute or SetData sets it.
        /// </summary>
        private Plane3D savedPlaneEq;
        private LineSeg savedOverhangSegment;
        private LineSeg savedCantileverSegment;

        public override UndoRedoMemento GetData()
        {
            UndoRedoMemento retMemento = base.GetData();
            // Appends three slots after the base state. SetData reads them back from the end of
            // the array, so these must remain the final three entries, in this order.
            int idx = retMemento.GrowStateDataBy(3);
            ((object[])retMemento.StateData)[idx] = this.savedPlaneEq;
            ((object[])retMemento.StateData)[idx + 1] = this.savedOverhangSegment;
            ((object[])retMemento.StateData)[idx + 2] = this.savedCantileverSegment;
            return retMemento;
        }

        public override void SetData(UndoRedoMemento memento)
        {
            base.SetData(memento);
            // Reads from the tail because the base state fills the front. Here idx-2, idx-1 and
            // idx are the slots written in GetData as idx, idx+1 and idx+2.
            int idx = ((object[])memento.StateData).Length - 1;
            this.savedCantileverSegment = ((object[])memento.StateData)[idx] as LineSeg;
            this.savedOverhangSegment = ((object[])memento.StateData)[idx - 1] as LineSeg;
            this.savedPlaneEq = ((object[])memento.StateData)[idx - 2] as Plane3D;
        }

        public OutlookerPlane() : base() { }
        public OutlookerPlane(IPlane pln, System.Enum det) : base(pln, det) { }
        public OutlookerPlane(IPlane pln, System.Enum det, int extraDetail, ViewType vt) : base(pln, det, extraDetail, vt) { }
        public OutlookerPlane(EntitySegment segment) : base(segment) { }
        public OutlookerPlane(OutlookerPlane obj) : base(obj)
        {
            // The snapshot is copied only from an absolute source that has one. Otherwise the new
            // object keeps null saved fields and depends on its selected plane.
            if (obj.IsAbsoluteEntitySegment && obj.savedPlaneEq != null)
            {
                savedPlaneEq = new Plane3D(obj.savedPlaneEq);
                savedOverhangSegment = new LineSeg(obj.savedOverhangSegment);
                savedCantileverSegment = new LineSeg(obj.savedCantileverSegment);
            }
        }
        private OutlookerPlane(SerializationInfo info, StreamingContext context)
        {
            // Restoring every field is left to SerializeHelper.
            SerializeHelper.DataIn(this, info, context);
        }

        protected override void TransformAbsoluteSegment(ITransform transform)
        {
            // Transforms the snapshot alongside the base segment, so a plane-less segment keeps
            // matching geometry afterwards.
            this.savedPlaneEq = transform.TransformPlane(this.savedPlaneEq);
            this.savedOverhangSegment = transform.TransformLineSeg(this.savedOverhangSegment);
            this.savedCantileverSegment = transform.TransformLineSeg(this.savedCantileverSegment);
            base.TransformAbsoluteSegment(transform);
        }

        public override void MakeAbsolute()
        {
            // Captured before base.MakeAbsolute runs, through the getters. Each getter yields a
            // newly built value from the selected plane, or the previous snapshot when no plane is
            // selected.
            this.savedPlaneEq = this.PlaneEquation;
            this.savedOverhangSegment = this.OverhangSegment;
            this.savedCantileverSegment = this.CantileverSegment;
            base.MakeAbsolute();
        }

        public override Plane3D PlaneEquation
        {
            get
            {
                // A selected IPlane always wins over the snapshot. A new Plane3D is built from its
                // equation rather than handing out the plane's own object.
                IPlane validPlane = this.ValidPlane;
                if (validPlane != null)
                    return new Plane3D(validPlane.PlaneEqn);
                return this.savedPlaneEq;
            }
        }

        public LineSeg OverhangSegment
        {
            get
            {
                IPlane validPlane = this.ValidPlane;
                if (validPlane != null)
                    return new LineSeg(validPlane.OverhangSeg);
                return this.savedOverhangSegment;
            }
        }

        public LineSeg CantileverSegment
        {
            get
            {
                IPlane validPlane = this.ValidPlane;
                if (validPlane != null)
                    return new LineSeg(validPlane.CantileverSeg);
                return this.savedCantileverSegment;
            }
        }

        public IPlane ValidPlane
        {
            get { return this.SelectedEntity as IPlane; }
        }

        #region IPlaneReference Members

        public EntitySegment BaseEntitySegment
        {
            get { return this; }
        }

        /// <summary>
        /// Both line flags are false because this reference always denotes a plane, not a line.
        /// </summary>
        public bool IsLineID
        {
            get { return false; }
        }

        public bool IsLineIDOverhang
        {
            get { return false; }
        }

        #endregion


    }
}
