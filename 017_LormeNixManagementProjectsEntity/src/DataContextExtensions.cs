/*
 * Finds entities whose relationships were added or deleted and marks the Unchanged ones as
 * Modified, so a later save or validation treats them as changed. The private helper detects
 * changes and reads relationship entries from the underlying ObjectContext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess
{
    /// <summary>
    /// Extension methods for SaveChanges.
    /// </summary>
    public static class DataContextExtensions
    {
        public static void AddRelationalChanges(this DbContext context) 
        {
            var deleted = context.GetChangedRelations(EntityState.Deleted, (e, i) => e.OriginalValues[i]);
            // Deleted relationship entries expose original values and added ones expose current
            // values, so each case gets its own reader. Index 0 picks the key of the
            // relationship's first end.
            var updated = context.GetChangedRelations(EntityState.Added, (e, i) => e.CurrentValues[i]);
        
            var modifiedEntries = deleted.Concat(updated).Select(x => context.Entry(x));
            foreach (DbEntityEntry entry  in modifiedEntries) 
            {
                // Only Unchanged entries are switched, so Added, Deleted or already Modified
                // entities keep their state.
                if (entry.State == EntityState.Unchanged) 
                {
                    entry.State = EntityState.Modified;
                }
            }
        }

        private static IEnumerable<object> GetChangedRelations(this DbContext context, EntityState relationshipState, Func<System.Data.Entity.Core.Objects.ObjectStateEntry ,int,object> getValue) 
        {
            context.ChangeTracker.DetectChanges();
            var objectContext = ((IObjectContextAdapter)context).ObjectContext;
            return objectContext.ObjectStateManager
                .GetObjectStateEntries(relationshipState)
                .Where(e => e.IsRelationship)
                .Select(e => objectContext.GetObjectByKey((System.Data.Entity.Core.EntityKey)getValue(e, 0)));
        }
    }
}
