/*
 * Pairs the tree view models built for a project tree with shared resources and disposes both sets
 * together. Items are exposed as given. Dispose goes through the items first, then the shared
 * resources, and does nothing on later calls once a pass has finished.
 */
namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.Common.UI.ViewModel;

    public class ProjectTreeResult : IDisposable
    {
        private readonly IEnumerable<TreeViewModel> _items;
        private readonly IEnumerable<IDisposable> _sharedResources;
        private bool _isDisposed;

        public ProjectTreeResult(IEnumerable<TreeViewModel> items, IEnumerable<IDisposable> sharedResources)
        {
            _items = items;
            _sharedResources = sharedResources;
        }

        public IEnumerable<TreeViewModel> Items => _items;

        /// <summary>
        /// Every item must implement IDisposable, because Cast converts lazily and throws
        /// InvalidCastException when enumeration reaches one that does not.
        /// </summary>
        private IEnumerable<IDisposable> Disposables => _items.Cast<IDisposable>().Concat(_sharedResources);

        #region IDisposable Members

        /// <summary>
        /// Disposes the current instance.
        /// </summary>
        public void Dispose()
        {
            // A second call returns instead of disposing the same objects again.
            if (_isDisposed)
            {
                return;
            }

            foreach (var disposable in Disposables)
            {
                disposable.Dispose();
            }

            // This is set only after every Dispose call returns, so if one throws, the flag stays
            // false and a later call starts again from the first item.
            _isDisposed = true;
        }

        #endregion
    }
}
