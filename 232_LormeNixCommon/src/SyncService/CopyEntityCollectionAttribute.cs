using System;

namespace LormeNix.Common.SyncService
{
    /// <summary>
    /// Copy Entity Collection
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class CopyEntityCollectionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the CopyEntityCollectionAttribute class.
        /// </summary>
        public CopyEntityCollectionAttribute()
        {
        }
    }
}
