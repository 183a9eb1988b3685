using System;
using System.Collections.ObjectModel;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.UI.ViewModel
{
    /// <summary>
    /// Defines the representation of a node in a hierarchical <see cref="System.Windows.Controls.TreeView" />.
    /// </summary>
    public abstract class TreeViewModel : ObservableObject, IHierarchicalDataContext, IDisposable
    {
        #region Fields

        /// <summary>
        /// Child nodes are owned by this node and disposed with it. Adding a node here does not set
        /// its Parent.
        /// </summary>
        private readonly ObservableCollection<TreeViewModel> _children = new ObservableCollection<TreeViewModel>();
        TreeViewModel _parent;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <exception cref="System.ArgumentNullException">model</exception>
        protected TreeViewModel(object model, TreeViewModel parent)
        {
            // The model is only checked for null here and is not stored. Derived classes supply it
            // through GetModel.
            if (model == null)
                throw new ArgumentNullException("model");

            _parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="System.ArgumentNullException">model</exception>
        protected TreeViewModel(object model) : this(model, null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <exception cref="System.ArgumentNullException">model</exception>
        protected TreeViewModel(TreeViewModel parent)
        {
            // Nodes built with this constructor always have a parent. Only the model constructors
            // can create a root with a null parent.
            if (parent == null)
                throw new ArgumentNullException("parent");

             _parent = parent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the parent node to the current instance.
        /// </summary>
        public TreeViewModel Parent
        {
            get { return _parent; }
            set
            {
                // A node created without a parent stays a root, because its Parent can never be
                // assigned. A child can be moved to another parent but cannot be set to null.
                if (_parent == null)
                    throw new InvalidOperationException("Cannot add a parent to a root node.");

                if (value == null)
                    throw new ArgumentNullException("value");

                SetObject(ref _parent, value, "Parent");
            }
        }

        /// <summary>
        /// Gets the list of child nodes that are represented in the control by the
        /// model object encapsulated by this view model.  This collection is bindable.
        /// </summary>
        public ObservableCollection<TreeViewModel> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Gets or sets the EventManager instance that will manage the triggering and handling
        /// of any events raised in this view model.  If the event manager has already been assigned
        /// an instance the <see cref="InvalidOperationException"/> will be thrown.
        /// </summary>
        /// <value>The event manager.</value>
        public ObservableEventManager EventManager
        {
            // Reading this before a manager is assigned throws, so derived code must not use it
            // until assignment has happened.
            get
            {
                if (_eventManager == null)
                    throw new InvalidOperationException("EventManager has not been initialized yet.");

                return _eventManager;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                // The manager can be assigned only once. InitializeEvents runs right after, when
                // the manager is already readable, so overrides can register handlers on it.
                if (_eventManager != null)
                    throw new InvalidOperationException("EventManager has already been initialized.");

                _eventManager = value;
                InitializeEvents();
            }
        }
        LormeNix.Foundation.UI.ObservableEventManager _eventManager;

        /// <summary>
        /// Provides extender points for the TreeViewModel class, to allow events to be hooked in a manner of the designer's choosing.
        /// </summary>
        protected virtual void InitializeEvents()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a string representation of the current instance.
        /// </summary>
        public override string ToString()
        {
            // For a derived class named OrderNode, this produces "OrderNode Model=" followed by
            // the model's own text.
            return string.Format("{0} Model={1}", GetType().Name, GetModel());
        }

        /// <summary>
        /// Gets the underlying model for this tree node.
        /// </summary>
        public abstract object GetModel();

        #endregion

        #region IHierarchicalDataContext Members

        IHierarchicalDataContext IHierarchicalDataContext.Parent
        {
            get { return _parent; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Raised when this instance is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        ///     Call this method to cause the object to cleanup any unmanaged resources and raise its Disposed event.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Subclasses should override this method to cleanup any unmanaged resources and raise its Disposed event.
        /// </summary>
        /// <param name="disposing">
        ///     if set to <c>true</c> events and managed resources are being
        ///     deallocated; if <c>false</c> only unmanagd resources are being deallocated.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Listeners are removed first, then children and context menu items are disposed.
            // Disposed is raised last, after everything the node owns has been cleaned up.
            if (disposing)
            {
                if (_eventManager != null)
                    _eventManager.RemoveListeners(this);

                foreach (TreeViewModel child in _children)
                    child.Dispose();

                foreach (ContextMenuViewModel item in _contextMenuItems)
                    item.Dispose();

                // Invoke the disposed event.
                EventHandler handler = Disposed;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);

                    // Ensure the event is only raised once.
                    this.Disposed = null;
                }
            }
        }
        /// <summary>
        /// Context menu items are owned by the node and disposed along with its children.
        /// </summary>
        readonly ObservableCollection<ContextMenuViewModel> _contextMenuItems = new ObservableCollection<ContextMenuViewModel>();
        public ObservableCollection<ContextMenuViewModel> ContextMenuItems
        {
            get { return _contextMenuItems; }
        }
        #endregion
    }
}
