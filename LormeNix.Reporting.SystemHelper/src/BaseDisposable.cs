// The reporting system helpers (LormeNix.Reporting.SystemHelper), a missing assembly of the suite,
// written from the report engine's callers.
using System;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Disposable base: managed resources are released once, by the first Dispose.
    /// </summary>
    public abstract class BaseDisposable : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            DisposeOfManagedResources();
            GC.SuppressFinalize(this);
        }

        protected virtual void DisposeOfManagedResources()
        {
        }

        /// <summary>Disposes the item, if any, and clears the reference.</summary>
        public static void Release<T>(ref T item) where T : class
        {
            (item as IDisposable)?.Dispose();
            item = null;
        }
    }
}
