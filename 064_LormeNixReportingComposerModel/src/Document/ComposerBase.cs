using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace LormeNix.Reporting.ComposerModel.Document
{
    /// <summary>
    /// Root of the document tree: it holds the parent link and bubbles property and collection
    /// notices up to the root.
    /// </summary>
    public class ComposerBase : INotifyPropertyChanged
    {
        private ComposerBase _parent;
        private bool _cleanUpPerformed;

        [Browsable(false)]
        public ComposerBase Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        public ComposerBase(ComposerBase parent)
        {
            _parent = parent;
        }

        #region Public Methods

        /// <summary>
        /// Gets the first item in the parent hierarchy with the given ancestor type, or returns false if no such ancestor exists.
        /// </summary>
        public bool TryGetAncestor<T>(out T ancestor) where T : ComposerBase
        {
            // Starts at the parent, so the item itself is never returned even when it matches T.
            for (ComposerBase current = _parent; current != null; current = current.Parent)
            {
                T currentAsT = current as T;
                if (currentAsT != null)
                {
                    ancestor = currentAsT;
                    return true;
                }
            }
            ancestor = null;
            return false;
        }

        public void GetParentPageDimensions(out double pageWidth, out double pageHeight)
        {
            // Both stay 0 when the item has no ComposedReport ancestor.
            pageWidth = 0;
            pageHeight = 0;

            ComposedReport report;
            if (TryGetAncestor(out report))
                report.GetPageDimensions(out pageWidth, out pageHeight);
        }

        /// <summary>
        /// Signals a document change has occured.  A document change causes the
        /// UIViewModel to mark the document as changed, which causes it to prompt for save on close, etc.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            OnChildPropertyChanged(this, propertyName, /* isDocProperty = */ true);
        }

        /// <summary>
        /// Signals a non-document change has occured.  These events go up the
        /// chain and make sure events are invoked on root change listeners but they don't
        /// result in the application prompting to save changes on close, etc.  UI thingies
        /// or calculated properties might be property style events...
        /// </summary>
        public void OnNonDocumentPropertyChanged(string propertyName)
        {
            OnChildPropertyChanged(this, propertyName, /* isDocProperty = */ false);
        }

        /// <summary>
        /// Repeated calls run DoCleanUp at most once.
        /// </summary>
        public void CleanUp()
        {
            if (!_cleanUpPerformed)
            {
                DoCleanUp();

                _cleanUpPerformed = true;
            }
        }
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        internal void FirePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        internal virtual void FireCollectionChangedEvent(NotifyCollectionChangedEventArgs changes)
        {
            // Subclasses are responsible for implementing the event
            // Their should fire the event here
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns true only when the value changed and a document notice was raised.
        /// </summary>
        protected bool UpdateDocumentProperty<T>(string name, ref T value, T newValue)
        {
            if (!object.Equals(value, newValue))
            {
                value = newValue;
                OnPropertyChanged(name);
                return true;
            }
            return false;
        }

        protected bool UpdateNonDocumentProperty<T>(string name, ref T value, T newValue)
        {
            if (!object.Equals(value, newValue))
            {
                value = newValue;
                OnNonDocumentPropertyChanged(name);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Overrides should call the base so notices keep reaching the root.
        /// </summary>
        protected virtual void OnChildPropertyChanged(ComposerBase source, string property, bool isDocProperty)
        {
            if (_parent != null)
                _parent.OnChildPropertyChanged(source, property, isDocProperty);
        }

        protected virtual void OnChildCollectionChanged(ComposerBase collection, NotifyCollectionChangedEventArgs changes)
        {
            if (_parent != null)
                _parent.OnChildCollectionChanged(collection, changes);
        }

        protected virtual void DoCleanUp()
        {
        }
        #endregion
    }
}
