using Daldaren.MxfUtilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.Entity
{
    /// <summary>
    /// A 3D trace: an object read from an MXF file and shown as a trace (EntityTrace3D.dll, part
    /// 041's list, which no part holds); part 213's manager owns it.
    /// </summary>
    public interface ITraceEntity3D : ISimpleModify
    {
        /// <summary>
        /// The MXF data it was read from; null when it has none.
        /// </summary>
        MxfImportData MXFData { get; }

        /// <summary>
        /// The data of a plain (not MXF) import; null when it has none.
        /// </summary>
        EntityImportArgs EntityImportData { get; }

        /// <summary>
        /// The kind of MXF object it traces.
        /// </summary>
        TraceObjectType ObjectType { get; }
    }
}
