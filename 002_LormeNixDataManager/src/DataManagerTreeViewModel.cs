namespace LormeNix.DataManager
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using LormeNix.DataManager.SharedTypes;
    using LormeNix.DataManager.UI;
    using LormeNix.Foundation.Utilities;

    using Prism.Commands;
    using Prism.Events;

    /// <summary>
    /// The view model for the Data Manager Navigation Tree View.
    /// </summary>
    public class DataManagerTreeViewModel : ObservableObject
    {
        #region instance fields

        private object _view;
        private List<NavigationItem> _treeNodes;

        private DelegateCommand<object> _selectedItemChangedCommand;

        /// <summary>
        /// The eventAggregator to publish and subscribe to events.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private readonly IReadOnlyList<IDataManagerCustomTask> _customTasks;
        #endregion instance fields

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataManagerTreeViewModel"/> class.
        /// </summary>
        /// <param name="view">
        /// the view for this view model.
        /// </param>
        /// <param name="eventAggregator">
        /// The eventAggregator to publish and subscribe to events.
        /// </param>
        public DataManagerTreeViewModel(IDataManagerTree view, IEventAggregator eventAggregator, IReadOnlyList<IDataManagerCustomTask> customTasks)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            this._view = view;
            this._treeNodes = new List<NavigationItem>();

            this._treeNodes.Add(NavigationItem.DatabaseMaintenance);

            this._selectedItemChangedCommand = new DelegateCommand<object>(this.OnSelectedItemChanged);

            _eventAggregator = eventAggregator;
            // A null task list becomes an empty array, so the views below never get null.
            _customTasks = customTasks ?? Array.Empty<IDataManagerCustomTask>();

            // The view gets this model once its fields are set, so its bindings and selection
            // logic see the tree nodes and the command.
            view.ViewModel = this;
        }

        #endregion constructor

        #region public properties

        /// <summary>
        /// Gets the SelectedItemChanged command.
        /// </summary>
        public DelegateCommand<object> SelectedItemChangedCommand
        {
            get
            {
                return this._selectedItemChangedCommand;
            }
        }

        /// <summary>
        /// Gets or sets the SelectedItemView.
        /// </summary>
        public FrameworkElement SelectedItemView
        {
            get
            {
                return this._selectedItemView;
            }

            set
            {
                // Raising this name tells the shell to pick up the new view's Save and Cancel
                // commands.
                this.SetObject(ref this._selectedItemView, value, "SelectedItemView");
            }
        }

        /// <summary>
        /// Gets or sets the collection of items in the tree.
        /// </summary>
        public List<NavigationItem> TreeNodes
        {
            get
            {
                return this._treeNodes;
            }

            set
            {
                this._treeNodes = value;
            }
        }

        /// <summary>
        /// Gets the view for this viewmodel.
        /// </summary>
        public object View
        {
            get { return this._view; }
        }

        #endregion public properties

        #region instance methods

        /// <summary>
        /// Fires when the selected item in the navigation tree changes.
        /// </summary>
        /// <param name="parameter">the navigation item.</param>
        private void OnSelectedItemChanged(object parameter)
        {
            // The cast throws for a null or non-NavigationItem parameter.
            var navItem = (NavigationItem)parameter;
            switch (navItem)
            {
                case NavigationItem.DatabaseMaintenance:
                    {
                        // A new view is built on every selection, so edits not saved in the old
                        // one are dropped.
                        this.SelectedItemView = new DatabaseMaintenanceView(_eventAggregator, _customTasks);
                        break;
                    }

                default:
                    {
                        // Unknown items clear the view; the shell keeps the commands it had for a
                        // null view.
                        this.SelectedItemView = null;
                        break;
                    }
            }

            // A null status makes the shell show its ready text after every change of view.
            _eventAggregator.GetEvent<StatusUpdateEvent>().Publish(new StatusUpdateEventArgs(null));
        }
        #endregion instance methods

        private FrameworkElement _selectedItemView;
    }
}
