/*
 * Entity Framework context base that takes its connection string from an injected builder and
 * routes all three SaveChanges overloads through one read-only check, throwing
 * NotSupportedException before any write when a derived class reports itself read-only.
 */
using System;
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess
{
    public class BaseDataContext : DbContext 
    {
        public BaseDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder.GetConnectionString()) 
        {
            // With force: false the initializer runs only if it has not already run for this
            // context type in the app domain.
            Database.Initialize(force: false);
        }

        /// <summary>
        /// Derived contexts override this to true to block every save overload.
        /// </summary>
        protected virtual bool IsReadOnly => false;

        public override int SaveChanges()
        {
            if (IsReadOnly) 
            {
                throw new NotSupportedException();
            }

            return base.SaveChanges();
        }

        public override async Task<int> SaveChangesAsync()
        {
            if (IsReadOnly) 
            {
                throw new NotSupportedException();
            }

            return await base.SaveChangesAsync();
        }

        public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken) 
        {
            if (IsReadOnly) 
            {
                throw new NotSupportedException();
            }

            return await base.SaveChangesAsync(cancellationToken);
        }
    }
}
