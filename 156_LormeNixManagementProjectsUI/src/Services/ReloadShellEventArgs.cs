/*
 * Immutable event payload that names the business object to reload by Guid, database id and type.
 * Any of the three may be null.
 */
using System;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.Management.Projects.UI.Services
{
    public sealed class ReloadShellEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves all three values null.
        /// </summary>
        public ReloadShellEventArgs() : this(null, null, null) { }

        public ReloadShellEventArgs(Guid? businessObjectId, long? businessObjectDatabaseId, BusinessObjectType? businessObjectType)
        {
            BusinessObjectId = businessObjectId;
            BusinessObjectDatabaseId = businessObjectDatabaseId;
            BusinessObjectType = businessObjectType;
        }

        public Guid? BusinessObjectId { get; }

        public long? BusinessObjectDatabaseId { get;  }

        public BusinessObjectType? BusinessObjectType { get; }
    }
}
