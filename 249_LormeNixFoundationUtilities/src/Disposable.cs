/*
 * Bundles a caller-owned collection of disposable items behind one IDisposable, so disposing the
 * wrapper disposes each item in enumeration order and then empties that same collection; later
 * calls do nothing.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities
{
    public class DisposableHelper
    {
        /// <summary>
        /// Returns a wrapper over the given collection itself, so items added to it before disposal
        /// are disposed too.
        /// </summary>
        public static IDisposable Wrap<T>(ICollection<T> enumerable)
            where T : IDisposable
        {
            return new Disposable<T>(enumerable);
        }

        private class Disposable<T> : IDisposable
            where T : IDisposable
        {
            private bool _disposed;
            private ICollection<T> _disposableEntities;
            public Disposable(ICollection<T> disposableEntities)
            {
                _disposableEntities = disposableEntities;
            }
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            /// <summary>
            /// The finalizer passes false, so items are disposed only by an explicit Dispose call.
            /// </summary>
            ~Disposable()
            {
                Dispose(false);
            }
            protected virtual void Dispose(bool disposing)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        // Dispose of the item of the the array
                        foreach (T obj in _disposableEntities)
                        {
                            obj.Dispose();
                        }
                        // Free that array. :)
                        _disposableEntities.Clear();
                    }
                }
                _disposed = true;
            }
        }
    }
}
