/*
 * Wraps one context as a unit of work that owns and disposes it. Change checks, saving and
 * validation all go through that same context. An instance with no context reports no changes and
 * no validation errors.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess
{
    public class BaseUnitOfWork<T> : IDisposable where T : DbContext
    {
        public BaseUnitOfWork (T context) 
        {
            this.DataContext = context ?? throw new ArgumentNullException(nameof(context));
        }

        /// <summary>
        /// Leaves DataContext null. HasChanges, SaveChanges and GetValidationErrors treat that as
        /// empty, so this instance never touches a database.
        /// </summary>
        internal BaseUnitOfWork() { }

        protected T DataContext { get; }

        public void Dispose() 
        {
            this.Dispose(true);
        }

        public virtual bool HasChanges() 
        {
            return this.DataContext?.ChangeTracker.HasChanges() ?? false;
        }

        public virtual void SaveChanges() 
        {
            // When no changes are pending, the context's save and its read-only check are skipped
            // entirely.
            if (HasChanges()) 
            {
                this.DataContext.SaveChanges();
            }
        }

        public IEnumerable<DbEntityValidationResult> GetValidationErrors() 
        {
            if (this.DataContext == null)
            {
                return new DbEntityValidationResult[0];
            }

            // Marks the entities on either end of added or deleted relationships as Modified
            // first, so validation covers them too.
            this.DataContext.AddRelationalChanges();
            return this.DataContext.GetValidationErrors();
        }

        #region disposable pattern
        private bool disposedValue;

        private void Dispose(bool disposing) 
        {
            if (!this.disposedValue) 
            {
                if (disposing) 
                {
                    this.DataContext?.Dispose();
                }

                this.disposedValue = true;
            }
        }
        #endregion
    }
}
