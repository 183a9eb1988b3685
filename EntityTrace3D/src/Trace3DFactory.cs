using System;
using Daldaren.MxfImporter;
using Daldaren.MxfUtilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// Makes the 3D traces of an MXF file's entities (part 213's import command).
    /// </summary>
    public static class Trace3DFactory
    {
        /// <summary>
        /// The trace of an MXF file's entity, carrying the entity's data to import it again; null
        /// when the entity has no data or the file is of a later MXF version than this reader's.
        /// </summary>
        public static ITraceEntity3D CreateTraceObject(MxfEntityData data, Version mxfVersion)
        {
            if (data.EntityInformation == null || mxfVersion == null || mxfVersion > MXFJobImporter.SupportedVersion)
            {
                return null;
            }

            return new TraceEntity3D(data.Name, data.ObjectType, new MxfImportData { EntityInformation = data.EntityInformation });
        }
    }
}
