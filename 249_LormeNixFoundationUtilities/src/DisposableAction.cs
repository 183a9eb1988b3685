using System;
using System.Threading;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// A disposable that runs an action when it is disposed (once: a second dispose does
    /// nothing), so that work due at the end of a shared resource's life (saving a tree's user
    /// settings, in the projects screens of part 182) goes with the resources disposed together.
    /// </summary>
    public sealed class DisposableAction : IDisposable
    {
        private Action _action;

        public DisposableAction(Action action)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref _action, null)?.Invoke();
        }
    }
}
