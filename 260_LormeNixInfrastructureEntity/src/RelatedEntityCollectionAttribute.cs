/*
 * Data-free marker attribute for fields, allowed once per field and with Inherited set to false.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class RelatedEntityCollectionAttribute : Attribute
    {
        #region Public Constructors

        public RelatedEntityCollectionAttribute()
        {
        }

        #endregion Public Constructors
    }
}
