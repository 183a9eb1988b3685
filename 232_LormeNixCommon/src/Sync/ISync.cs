/*
 * Declares the sync service contract: server timestamps, changes since a timestamp, and
 * deleted-entity bookkeeping.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.Sync
{
    enum DeletedEntityType
    {
        NoValue = 0,
        NormalEntityDeletion = 1,
        ManyToManyJunctionRowDeletion = 2
    }

    public interface ISync
    {
        SqlBinary GetServerTimestamp(string parentTypeName);
        ChangedEntity[] Refresh(SqlBinary lastUpdated, SqlBinary currentTimestamp, string currentParenttIds, string parentTypeName);
        void RegisterDacTypes(string [] dacTypeAssemblyQualifiedNames);
        void RemoveOldDeletedEntities();

        /// <summary>
        /// Both results come back through out parameters: deleted entity ids paired with their
        /// timestamps, and the types the caller should check.
        /// </summary>
        void GetLatestDeletedEntityInfo(SqlBinary latestTimestamp, Type parentType,
            out KeyValuePair<Guid, SqlBinary>[] deletedEntityInfos, out Type[] typesToCheck);
        
    }
    
}
