using System;
using Daldaren.Geometry;
using Daldaren.MxfUtilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.Entity
{
    /// <summary>
    /// An object read from an MXF file and kept as a trace in its level: its name, kind and the
    /// MXF data from which it is imported again as a full object. Its data gives it no lines: it
    /// is drawn in no view but the job tree, which lists it by its name, and it is selected by
    /// naming it (a click on its node), as the 3D trace manager's conversion reads the selection.
    /// </summary>
    [Serializable]
    public class TraceEntity3D : EntityBase, ITraceEntity3D, IDraw, ISelectable
    {
        private readonly string name;

        public TraceEntity3D(string name, TraceObjectType objectType, MxfImportData mxfData)
        {
            this.name = name;
            ObjectType = objectType;
            MXFData = mxfData;
        }

        public override string EntityName => name;

        public override string EntityTypeName => "3D Trace";

        public MxfImportData MXFData { get; }

        /// <summary>
        /// None: a trace of this kind is read from MXF.
        /// </summary>
        public EntityImportArgs EntityImportData => null;

        public TraceObjectType ObjectType { get; }

        public override ViewType ViewsNotValidForDrawing => ~ViewType.PANORAMA_TREE;

        /// <summary>
        /// Its group, named after it, with no lines.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            return new DrawingBuffer { new GroupPrimitive(EntityName, ID) };
        }

        public HitTestConstraintType HitTestConstraint => HitTestConstraintType.None;

        /// <summary>
        /// No line crosses it, and no rectangle holds it: it has no lines.
        /// </summary>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg line)
        {
            return false;
        }

        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return false;
        }

        /// <summary>
        /// Deletes the trace from its parent; false when it is in none.
        /// </summary>
        public bool Delete()
        {
            return Parent != null && Parent.InitiateEntityDelete(this);
        }
    }
}
