/*
 * Base class for types that release managed and unmanaged resources: an explicit Dispose runs both
 * abstract hooks, the finalizer runs only the unmanaged one, and either path then marks the object
 * disposed and raises Disposed.
 */
using System;

namespace LormeNix.Foundation.Utilities
{
    public abstract class DisposableObject : IDisposable, IDisposableEvent
    {
        private bool _alreadyDisposed;

        #region Events


        public event EventHandler Disposed;

        #endregion
        #region Properties


        protected bool AlreadyDisposed
        {
            get
            {
                return _alreadyDisposed;
            }
            private set
            {
                _alreadyDisposed = value;
            }
        }

        #endregion

        #region Methods


        ~DisposableObject()
        {
            Dispose(false);
        }


        protected virtual void OnDisposed(EventArgs e)
        {
            if (Disposed != null)
            {
                Disposed(this, e);
            }
        }


        public void Dispose()
        {
            // Dispose(true) always returns true, so finalization is suppressed after every
            // explicit call.
            if (Dispose(true))
            {
                GC.SuppressFinalize(this);
            }
        }


        protected virtual bool Dispose(bool disposeCalledManually)
        {
            // A repeat call returns at once, so the hooks and the Disposed event run only the
            // first time.
            if (AlreadyDisposed)
            {
                return true;
            }


            if (disposeCalledManually)
            {
                DisposeManagedResources();
            }


            DisposeUnmanagedResources();


            AlreadyDisposed = true;


            OnDisposed(EventArgs.Empty);
                
            return true;
        }


        protected abstract void DisposeManagedResources();


        protected abstract void DisposeUnmanagedResources();

        #endregion
    }
}
