using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// One commit of the handles: the provider transaction every write joins, and the callbacks
    /// that make the written providers the handles' new baseline. The callbacks run only after the
    /// provider transaction has committed, so a failed commit leaves every handle as it was.
    /// </summary>
    public sealed class Transaction : IDisposable
    {
        private readonly ITransactionProvider _provider;
        private readonly List<Action> _callbacks = new List<Action>();

        public ITransactionProvider Provider => _provider;

        internal Transaction(ITransactionProvider provider)
        {
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        /// <summary>
        /// Queues callback(arg) for after the commit.
        /// </summary>
        public void AddCallback<T>(Action<T> callback, T arg)
        {
            _callbacks.Add(() => callback(arg));
        }

        /// <summary>
        /// Commits the provider transaction, then runs the callbacks in the order they were added.
        /// </summary>
        public void Commit()
        {
            _provider.Commit();
            foreach (Action callback in _callbacks)
                callback();
            _callbacks.Clear();
        }

        public void Dispose()
        {
            _provider.Dispose();
        }
    }
}
