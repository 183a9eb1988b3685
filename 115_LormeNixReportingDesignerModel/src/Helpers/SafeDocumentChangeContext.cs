/*
 * Wraps another change context and forwards each registration to it only the first time a given
 * source is seen, keeping one lazily created set per kind of source. MergeTimeout and
 * ProcessChanges pass straight through, and disposing the wrapper disposes the wrapped context.
 * The sets are never cleared, so a source already forwarded stays ignored for this wrapper's
 * lifetime, including after ProcessChanges.
 */
using System.Collections.Generic;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    internal class SafeDocumentChangeContext : BaseDisposable, IDocumentChangeContext
    {
        private IDocumentChangeContext _changeContext;
        /// <summary>
        /// Sets start null and are created on the first Add of their kind.
        /// </summary>
        private HashSet<IDocumentPathNode> _changeSources;
        private HashSet<IDocumentNodeCollection> _indexedCollectionChangeSources;
        private HashSet<IDocumentMemento> _mementoChangeSources;
        private HashSet<IDocumentNamedCollection> _namedCollectionChangeSources;
        private HashSet<PropertyChangeSource> _propertyChangeSources;

        internal SafeDocumentChangeContext(IDocumentChangeContext changeContext)
        {
            _changeContext = changeContext;
        }

        public System.TimeSpan MergeTimeout
        {
            get
            {
                return _changeContext.MergeTimeout;
            }
            set
            {
                _changeContext.MergeTimeout = value;
            }
        }

        public void AddChangeSource(IDocumentPathNode node)
        {
            if (Add(node, ref _changeSources))
            {
                _changeContext.AddChangeSource(node);
            }
        }

        public void AddIndexedCollectionChangeSource(IDocumentNodeCollection collection)
        {
            if (Add(collection, ref _indexedCollectionChangeSources))
            {
                _changeContext.AddIndexedCollectionChangeSource(collection);
            }
        }

        public void AddMementoChangeSource(IDocumentPathNode parent, IDocumentMemento memento)
        {
            // Duplicates are detected on the memento alone, so registering the same memento again
            // with another parent or context is not forwarded.
            if (Add(memento, ref _mementoChangeSources))
            {
                _changeContext.AddMementoChangeSource(parent, memento);
            }
        }

        public void AddMementoChangeSource(IDocumentPathNode parent, IDocumentMemento memento, object context)
        {
            if (Add(memento, ref _mementoChangeSources))
            {
                _changeContext.AddMementoChangeSource(parent, memento, context);
            }
        }

        public void AddNamedCollectionChangeSource(IDocumentNamedCollection collection)
        {
            if (Add(collection, ref _namedCollectionChangeSources))
            {
                _changeContext.AddNamedCollectionChangeSource(collection);
            }
        }

        public void AddPropertyChangeSource(ObservableItem node, string propertyName)
        {
            // A new key object is built per call; its value equality lets the set recognise a
            // repeat of the same item and property name.
            if (Add(new PropertyChangeSource(node, propertyName), ref _propertyChangeSources))
            {
                _changeContext.AddPropertyChangeSource(node, propertyName);
            }
        }

        public void ProcessChanges()
        {
            _changeContext.ProcessChanges();
        }

        protected override void DisposeOfManagedResources()
        {
            _changeContext.Dispose();
        }

        /// <summary>
        /// Creates the set through ref on first use and returns false for a duplicate, which
        /// suppresses forwarding.
        /// </summary>
        private bool Add<T>(T item, ref HashSet<T> hashSet)
        {
            if (hashSet == null)
            {
                hashSet = new HashSet<T>();
            }
            return hashSet.Add(item);
        }

        private class PropertyChangeSource
        {
            private ObservableItem _item;
            private string _propertyName;

            internal PropertyChangeSource(ObservableItem item, string propertyName)
            {
                _item = item;
                _propertyName = propertyName;
            }

            public override bool Equals(object obj)
            {
                PropertyChangeSource other = obj as PropertyChangeSource;
                // Equal when the items are Equal and the names match with ordinal, case-sensitive
                // comparison; the hash XORs both parts to agree with that.
                return other != null && _item.Equals(other._item) && _propertyName == other._propertyName;
            }

            public override int GetHashCode()
            {
                return _item.GetHashCode() ^ _propertyName.GetHashCode();
            }
        }
    }
}
