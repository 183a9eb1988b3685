namespace LormeNix.Common.DataTransferLib
{

    /// <summary>
    /// Represents information that can be serialized to a persistent storage.
    /// </summary>

    public abstract class PersistedData
    {
        
        /// <summary>
        /// Clears data that is not meant to be persisted.
        /// </summary>

        public virtual void ClearNonPersistedData()
        {
        }

        /// <summary>
        /// Clears data in its entirety.
        /// </summary>

        public virtual void Clear()
        {
        }
    }
}
