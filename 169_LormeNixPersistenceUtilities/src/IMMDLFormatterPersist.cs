using System.Collections;

namespace LormeNix.Persistence.Utilities
{
    /// <summary>Defines common functionality for data transfer classes.</summary>
    public interface IMMDLFormatterPersist
    {
        /// <summary>Gets the current version number of the persisted data object.</summary>
        byte CurrentClassVersion { get; }
        
        /// <summary>Transfers data from file into object.</summary>
        void FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames);
        
        /// <summary>Transfers data from object into file.</summary>
        IList FieldsOut();
        
        /// <summary>Transfers data from file into object primitive members.</summary>
        void PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion);
        
        /// <summary>Transfers data from object primitive members into file.</summary>
        void PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter);
    }
}
