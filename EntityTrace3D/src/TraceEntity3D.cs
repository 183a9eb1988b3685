using System;
using Daldaren.MxfUtilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.Entity
{
    /// <summary>
    /// An object read from an MXF file and kept as a trace in its level: its name, kind and the
    /// MXF data from which it is imported again as a full object.
    /// </summary>
    [Serializable]
    public class TraceEntity3D : EntityBase, ITraceEntity3D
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

        /// <summary>
        /// Deletes the trace from its parent; false when it is in none.
        /// </summary>
        public bool Delete()
        {
            return Parent != null && Parent.InitiateEntityDelete(this);
        }
    }
}
