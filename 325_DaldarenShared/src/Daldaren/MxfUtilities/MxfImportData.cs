using System;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.MxfUtilities
{
    /// <summary>
    /// The MXF data a 3D trace carries, from which the trace is imported again as a full object
    /// (part 213's ConvertTraceObjectCommand); its entity information is shown in the trace's grid.
    /// </summary>
    [Serializable]
    public class MxfImportData
    {
        public EntityImportArgs EntityInformation { get; set; }
    }
}
