/*
 * Server side of ISync. Each call opens its own SyncDAC in a using block, so nothing is kept
 * between calls and the data access object is disposed even on exceptions. Parent types arrive as
 * assembly-qualified name strings and are resolved with Type.GetType. Changes returned by Refresh
 * are reordered so that parents come before their children.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.Sync
{
    public sealed class SyncService : ISync 
    {
        #region ISync Members

        public SqlBinary GetServerTimestamp(string parentTypeName)
        {
            using (SyncDAC dac = new SyncDAC ())
            {
                // A null or empty name gives a null parent type, which is passed straight to the
                // data access call; an unresolvable name also yields null.
                Type parentType = !String.IsNullOrEmpty(parentTypeName) ? Type.GetType(parentTypeName) : null;

                return dac.GetServerTimestamp(parentType);
            }
        }

        public ChangedEntity[] Refresh(SqlBinary lastUpdated, SqlBinary currentTimestamp, string currentParentIds, string parentTypeName)
        {
            using (SyncDAC dac = new SyncDAC ())
            {
                Type parentType = !String.IsNullOrEmpty(parentTypeName) ? Type.GetType(parentTypeName) : null;

                // Sort reorders the list returned by GetChanges in place before it is copied to an
                // array.
                return Sort(dac.GetChanges(lastUpdated, currentParentIds, parentType)).ToArray();
            }
        }

        public void RegisterDacTypes(string[] dacTypeAssemblyQualifiedNames)
        {
            using (SyncDAC dac = new SyncDAC ())
            {
                dac.RegisterDacTypes(dacTypeAssemblyQualifiedNames);
            }
        }

        public void RemoveOldDeletedEntities()
        {
            using (SyncDAC dac = new SyncDAC ())
            {
                dac.RemoveOldDeletedEntities();
            }
        }

        public void GetLatestDeletedEntityInfo(SqlBinary latestTimestamp, Type parentType,
            out KeyValuePair<Guid, SqlBinary>[] deletedEntityInfos, out Type[] typesToCheck)
        {
            using (SyncDAC dac = new SyncDAC ())
            {
                // The data access object fills these lists, and they are then copied to the out
                // arrays.
                List<KeyValuePair<Guid, SqlBinary>> entityInfos = new List<KeyValuePair<Guid, SqlBinary>>();
                List<Type> checkTypes = new List<Type>();
                dac.GetLatestDeletedEntityInfo(latestTimestamp, parentType, entityInfos, checkTypes);

                deletedEntityInfos = entityInfos.ToArray();
                typesToCheck = checkTypes.ToArray();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Moves each parent ahead of its child. Example: [C with ParentId P, P]: at i=0, P is
        /// found at j=1 and swapped, giving [P, C].
        /// </summary>
        private static IList<ChangedEntity> Sort(IList<ChangedEntity> changes)
        {
            for (var i = 0; i < changes.Count; i++)
            {
                if (changes[i].HasParent)
                {
                    for (var j = i + 1; j < changes.Count; j++)
                    {
                        var parent = changes[j].Entity;

                        if (parent != null && changes[i].ParentId == parent.Id)
                        {
                            var tmp = changes[i];
                            changes[i] = changes[j];
                            changes[j] = tmp;
                            // The decrement re-examines position i, since the entry swapped in may
                            // itself have a parent further on.
                            i--;
                            break;
                        }
                    }
                }
            }

            return changes;
        }

        #endregion
    }
}
