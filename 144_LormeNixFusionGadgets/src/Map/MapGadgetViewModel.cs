namespace LormeNix.Fusion.Gadgets.Map
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;

    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Common.BusinessManagers.FilterConfiguration;
    using LormeNix.Common.UI.Events;
    using LormeNix.Common.UI.Shared;
    using LormeNix.Foundation.PluginsAPI;

    using Prism.Commands;
    using Prism.Events;

    using Unity;

    /// <summary>
    ///     The view model for the Map gadget user control.
    /// </summary>
    public class MapGadgetViewModel : GadgetBase, IPlugin
    {
        #region Fields

        /// <summary>
        ///     The view of the map gadget
        /// </summary>
        private readonly IMapGadget _view;

        /// <summary>
        ///     The navigate command
        /// </summary>
        private readonly ICommand _navigateCommand;

        /// <summary>
        ///     Event Aggregator for PubSub event messaging
        /// </summary>
        private IEventAggregator _events;

        /// <summary>
        ///     Holds the entity keys that match the query for display on the map gadget
        /// </summary>
        private QueryPacket _queryPacket;

        /// <summary>
        ///     Holds the selected items from the view
        /// </summary>
        private IEnumerable<EntityKey> _selectedItems;

        /// <summary>
        ///     Stores the selected context level
        /// </summary>
        private BusinessObjectMetadata _contextLevel;

        #endregion Fields

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="MapGadgetViewModel" /> class.
        ///     Instantiates the Gadget View and binds the ViewModel to the View's datacontext.
        /// </summary>
        public MapGadgetViewModel()
        {
            // Create the view and set its DataContext.
            this._view = new MapGadget();
            // One view is created per view model, and its DataContext is this instance, so the
            // view's bindings resolve against this class.
            this._view.ViewModel = this;

            // The command parameter is an EntityKey; NavigateToJob ignores a null key instead of
            // throwing.
            this._navigateCommand = new DelegateCommand<EntityKey>(this.NavigateToJob);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        ///     Gets the NavigateCommand
        /// </summary>
        /// <value>
        ///   The navigate command.
        /// </value>
        public ICommand NavigateCommand => this._navigateCommand;

        /// <summary>
        ///     Gets or sets the query packet of the entities shown on the map.
        /// </summary>
        /// <value>
        ///     The map entities.
        /// </value>
        public QueryPacket MapEntities
        {
            get
            {
                return this._queryPacket;
            }

            set
            {
                // Filled by GetDataSource from the saved query's XML and filter content, so the
                // map gets keys only, not record data.
                this.Set(ref this._queryPacket, value, nameof(this.MapEntities));
            }
        }

        /// <summary>
        ///     Gets or sets the selected items.
        /// </summary>
        /// <value>
        ///     The selected items.
        /// </value>
        public IEnumerable<EntityKey> SelectedItems
        {
            get
            {
                return this._selectedItems;
            }

            set
            {
                this.Set(ref this._selectedItems, value, nameof(this.SelectedItems));
            }
        }

        /// <summary>
        ///     Gets or sets the selected context level.
        /// </summary>
        /// <value>
        ///     The selected context level.
        /// </value>
        public BusinessObjectMetadata ContextLevel
        {
            get
            {
                return this._contextLevel;
            }

            set
            {
                // Taken from the same query as MapEntities so the points and the level stay in
                // step.
                this.Set(ref this._contextLevel, value, nameof(this.ContextLevel));
            }
        }

        /// <summary>
        ///     Gets the gadget UI View.
        /// </summary>
        /// <value>
        ///     The view of the gadget.
        /// </value>
        public override System.Windows.FrameworkElement View => this._view as System.Windows.FrameworkElement;

        /// <summary>
        ///     Gets the type of the gadget.
        /// </summary>
        /// <value>
        ///     The type of the gadget.
        /// </value>
        public override GadgetType GadgetType => GadgetType.Map;

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description => GadgetType.Map.ToString();

        #endregion Properties

        #region Methods

        /// <summary>
        ///     Gets the gadget data source.
        /// </summary>
        /// <returns></returns>
        protected override IList<BusinessPropertyMetadata> GetDataSource()
        {
            // Retrieve items for the map gadget from the query.
            this.MapEntities = MetadataParser.GetPacketFromXML(((Query)this.Settings.QueryModel).Content, false, Settings.FilterContent, null);

            // Retrieve level selected.
            this.ContextLevel = ((Query)this.Settings.QueryModel).BusinessObjectMetadata;

            // Just retrieve map points based on XML metadata, do not retrieve data.
            return null;
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The view is cleaned up only on explicit disposal, because a finalizer thread
                // must not touch a WPF control.
                this._view.Cleanup();
            }

            // The base is always called so that it releases its own state, whether or not
            // disposing is true.
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Initializes the specified event aggregator.
        /// </summary>
        /// <param name="events">The event aggregator.</param>
        /// <exception cref="ArgumentNullException">events</exception>
        [InjectionMethod]
        public void Initialize(IEventAggregator events)
        {
            // Unity calls this after construction, so a null aggregator means a broken container
            // setup, which is reported immediately.
            if (events == null)
            {
                throw new ArgumentNullException("events");
            }

            // Until this runs, _events is null and navigation requests are silently dropped.
            this._events = events;
        }

        /// <summary>
        ///     Navigates to job using EventAggregator to trigger a shell command.
        /// </summary>
        /// <param name="entityKey">The entity key.</param>
        private void NavigateToJob(EntityKey entityKey)
        {
            // Requests that arrive before injection, or that have no key, do nothing.
            if (this._events != null && entityKey != null)
            {
                // The record is identified by its UniqueId and Id pair plus its type name; whoever
                // subscribes to OpenEntityEvent opens the record.
                this._events.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(new KeyValuePair<Guid, long>(entityKey.UniqueId, entityKey.Id), entityKey.TypeName, Guid.Empty, null, false));
            }
        }

        #endregion Methods
    }
}
