/*
 * Backs the gadget toolbox tool window, which shows ApplicationModel.AvailableQueries as a flat
 * list of display entries. A single query model can yield several entries, because the display
 * builder returns a sequence. Two handlers keep the list in step: collection changes add or drop a
 * query's entries, and a change to a query's FilterType rebuilds them. Commands let the user add a
 * query to their own selected gadgets, edit it, delete it or preview it; edit and delete also
 * check per-gadget permission when they run. Dispose detaches the handlers from the collection and
 * its query models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using ActiproSoftware.Windows.Controls;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Dashboard.UI.Properties;
using LormeNix.Dashboard.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using Prism.Common;

namespace LormeNix.Dashboard.UI.Docking
{
    using Resources = LormeNix.Dashboard.UI.Properties.Resources;

	public class GadgetsToolboxViewModel : ToolItemViewModel, IDisposable
	{
		#region Private fields
        private readonly DelegateCommand<GadgetToolboxDisplayModel> _addGadgetCommand;
        private readonly DelegateCommand<GadgetToolboxDisplayModel> _editGadgetCommand;
        private readonly DelegateCommand<GadgetToolboxDisplayModel> _deleteGadgetCommand;
        private readonly DelegateCommand<GadgetToolboxDisplayModel> _previewGadgetCommand;
    
        private readonly IQueryBuilderService _gadgetBuilder;
        private readonly ICommonDialogService _dialogService;
        private readonly IDashboardController _controller;
        private readonly IGadgetToolboxDisplayBuilder _displayBuilder;

        private readonly IQueryModelManagerBC _queryModelManagerBC;
        /// <summary>
        /// Taken from the manager mapper rather than injected; AddGadget uses it to insert the
        /// UserSelectedGadget records it creates.
        /// </summary>
        private readonly UserSelectedGadgetManagerBC _userSelectedGadgetManagerBC;

        private readonly ObservableCollection<QueryModel> _gadgets;
        /// <summary>
        /// Flat list the tree binds to, holding the display entries built for each query in
        /// _gadgets.
        /// </summary>
        private readonly ObservableCollection<GadgetToolboxDisplayModel> _gadgetDisplays;

#endregion

		#region Constructor

		public GadgetsToolboxViewModel(IQueryBuilderService gadgetBuilder, IDashboardController controller, ICommonDialogService dialogService, IGadgetToolboxDisplayBuilder displayBuilder, 
            IQueryModelManagerBC queryModelManagerBC)
		{
		    _gadgetBuilder = gadgetBuilder ?? throw new ArgumentNullException("gadgetBuilder");
            _controller = controller ?? throw new ArgumentNullException("controller");
            _dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
			_displayBuilder = displayBuilder;
			_queryModelManagerBC = queryModelManagerBC;

		    _userSelectedGadgetManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>();

            _addGadgetCommand = new DelegateCommand<GadgetToolboxDisplayModel>(AddGadget);
            _editGadgetCommand = new DelegateCommand<GadgetToolboxDisplayModel>(EditGadget, CanEditGadget);
            _deleteGadgetCommand = new DelegateCommand<GadgetToolboxDisplayModel>(DeleteGadget, CanDeleteGadget);
            _previewGadgetCommand = new DelegateCommand<GadgetToolboxDisplayModel>(PreviewGadget);
	        
			// The type name becomes the tool window's Name, which keeps it distinct from the
			// conditions panel, since that panel does the same.
			Name = GetType().Name;
			Title = Resources.GadgetsToolboxTitle;
			DefaultDockSide = Side.Left;
			IsInitiallyAutoHidden = true;
			ImageSource = ResourceKeys.Gadgets16Image;

            _queryModelManagerBC.GetModelsByUser(((ISimpleLogonAPI)LogonAPI.Instance).CurrentlyLoggedInUserId, FilterType.Private);
			// Handlers are attached to this application-wide collection and to each query in it,
			// so Dispose has to detach them.
			_gadgets = ApplicationModel.AvailableQueries;
			// Entries for the queries present now are built before the CollectionChanged handler
			// is attached; queries added later arrive through GadgetsCollectionChanged.
			_gadgetDisplays = new EnhancedObservableCollection<GadgetToolboxDisplayModel>(_gadgets.SelectMany(gadget => displayBuilder.Build(gadget)));
			_gadgets.CollectionChanged += GadgetsCollectionChanged;

            // Existing queries need their FilterType watched too; queries added later are
            // subscribed in GadgetsCollectionChanged.
            foreach (QueryModel gadget in _gadgets)
            {
                gadget.PropertyChanged += GadgetPropertyChanged;
            }

		}

        #endregion

        #region Properties
        public ObservableCollection<GadgetToolboxDisplayModel> GadgetDisplays
        {
            get
            {
                return _gadgetDisplays;
            }
        }

        public System.Windows.Input.ICommand AddGadgetCommand
        {
            get
            {
                return _addGadgetCommand;
            }
        }

        public System.Windows.Input.ICommand EditGadgetCommand
        {
            get
            {
                return _editGadgetCommand;
            }
        }

        public System.Windows.Input.ICommand DeleteGadgetCommand
        {
            get
            {
                return _deleteGadgetCommand;
            }
        }

        public System.Windows.Input.ICommand PreviewGadgetCommand
        {
            get
            {
                return _previewGadgetCommand;
            }
        }

        public ObservableObject<bool> HideGadgetCloseButtons
        {
            get { return _controller.HideGadgetCloseButtons; }
        }
        #endregion

        #region Interface implementations

        public void Dispose()
        {
            _gadgets.CollectionChanged -= GadgetsCollectionChanged;

            foreach (QueryModel gadget in _gadgets)
            {
                gadget.PropertyChanged -= GadgetPropertyChanged;
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Reloads the chosen query from the store first, so the new selection references freshly
        /// loaded data, then inserts a UserSelectedGadget for the logged-in user. Insert returns
        /// broken validation rules. An empty result means success and the controller refreshes the
        /// gadget; otherwise the rules are shown in an error box. A null parameter does nothing.
        /// </summary>
        private void AddGadget(GadgetToolboxDisplayModel displayGadget)
        {
            if (displayGadget != null)
            {
                QueryModel cachedgadget = RefreshGadgetInCache(displayGadget);

                UserSelectedGadget userSelectedGadget = new UserSelectedGadget
                {
                    UsersId = ((ISimpleLogonAPI)LogonAPI.Instance).CurrentlyLoggedInUserId,
                    QueryModel = cachedgadget
                };

                IEnumerable<Foundation.Validation.BrokenRule> result = _userSelectedGadgetManagerBC.Insert(userSelectedGadget);
                if (!result.Any())
                {
                    _controller.RefreshGadget(userSelectedGadget);
                }
                else
                {
                    MessageBoxEx.ShowErrorMessages(Resources.AddGadgetError, result);
                }
            }
        }
	        
        /// <summary>
        /// Has a visible side effect: when the builder denies permission it shows an error box
        /// before returning false, so it is called when a command runs rather than from the
        /// CanExecute checks.
        /// </summary>
        private bool HasPermissions(QueryModel gadget)
        {
            if (_gadgetBuilder.HasPermission(gadget))
            {
                return true;
            }

            MessageBoxEx.ShowErrorMessage(Resources.Error_NoPermissionToModifyGadget);
            return false;            
        }

        /// <summary>
        /// Ignores its parameter: the command is enabled when the builder reports system or user
        /// permission in general, and the per-gadget check happens in EditGadget.
        /// </summary>
        private bool CanEditGadget(GadgetToolboxDisplayModel displayGadget)
        {
            return _gadgetBuilder.HasSystemPermission() ||
                _gadgetBuilder.HasUserPermission();
        }

		private void EditGadget(GadgetToolboxDisplayModel displayGadget)
        {
            // Once EditQueryModel returns, the controller is asked to refresh the gadget for this
            // query model.
            if (displayGadget != null && HasPermissions(displayGadget.QueryModel))
            {
                _gadgetBuilder.EditQueryModel(displayGadget.QueryModel);
                _controller.RefreshGadget(displayGadget.QueryModel);
            }
        }

        /// <summary>
        /// Same general permission test as CanEditGadget; the parameter is not used.
        /// </summary>
        private bool CanDeleteGadget(GadgetToolboxDisplayModel displayGadget)
        {
            return _gadgetBuilder.HasSystemPermission() || 
                _gadgetBuilder.HasUserPermission();
        }

        private void DeleteGadget(GadgetToolboxDisplayModel displayGadget)
        {
            if (displayGadget != null && HasPermissions(displayGadget.QueryModel))
            {
                // The controller receives a clone of the query model together with the entry's
                // filter type.
                _controller.DeleteGadget((QueryModel) displayGadget.QueryModel.Clone(), displayGadget.TreeViewFilterType);
            }
        }

        private void PreviewGadget(GadgetToolboxDisplayModel displayGadget)
        {
            if (displayGadget != null)
            {
                _dialogService.ShowPreviewWindowDialog(displayGadget.QueryModel);
            }
        }

        /// <summary>
        /// Removes the clicked entry, evicts its query model from the entity cache and loads it
        /// again by id. The freshly loaded instance is what gets returned, but any rebuilt entries
        /// are built from the original instance in _gadgets. If that instance is no longer listed,
        /// the clicked entry simply stays removed.
        /// </summary>
        private QueryModel RefreshGadgetInCache(GadgetToolboxDisplayModel gadgetDisplay)
        {
            _gadgetDisplays.Remove(gadgetDisplay);

            ManagerBCHelper.FlushObjectFromCache(gadgetDisplay.QueryModel, EntityCacheFactory.Instance.GetCache<QueryModel>());

            QueryModel refreshed = _queryModelManagerBC.Get(gadgetDisplay.QueryModel.Id, null, false);

            // The query is still listed, so its entries are rebuilt to keep it in the toolbox.
            if (_gadgets.Contains(gadgetDisplay.QueryModel))
            {
                foreach (GadgetToolboxDisplayModel displayModel in _gadgetDisplays.Where(x => x.QueryModel == gadgetDisplay.QueryModel).ToList())
                {
                    _gadgetDisplays.Remove(displayModel);
                }

                foreach (GadgetToolboxDisplayModel displayModel in _displayBuilder.Build(gadgetDisplay.QueryModel))
                {
                    _gadgetDisplays.Add(displayModel);
                }
            }

            return refreshed;
        }

        /// <summary>
        /// Only FilterType changes matter here. The query's entries are replaced as a whole,
        /// because the entries built depend on the query's current state.
        /// </summary>
        private void GadgetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            QueryModel gadget = sender as QueryModel;

            if (gadget != null && e.PropertyName == nameof(QueryModel.FilterType))
            {
                // ToList takes a snapshot so that entries can be removed from the collection being
                // enumerated.
                foreach (GadgetToolboxDisplayModel displayModel in _gadgetDisplays.Where(x => x.QueryModel == gadget).ToList())
                {
                    _gadgetDisplays.Remove(displayModel);
                }

                foreach (GadgetToolboxDisplayModel displayModel in _displayBuilder.Build(gadget))
                {
                    _gadgetDisplays.Add(displayModel);
                }
            }
        }

	    /// <summary>
	    /// Add subscribes each new query to property changes and appends its entries. Remove
	    /// unsubscribes each query and drops every entry whose QueryModel is the removed item.
	    /// Other actions, such as Reset or Replace, leave the entries unchanged.
	    /// </summary>
	    private void GadgetsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				foreach (QueryModel newGadget in e.NewItems.Cast<QueryModel>())
				{
                    newGadget.PropertyChanged += GadgetPropertyChanged;

                    foreach (GadgetToolboxDisplayModel displayModel in _displayBuilder.Build(newGadget))
                    {
                        _gadgetDisplays.Add(displayModel);
                    }
                }
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				foreach (QueryModel deletedItem in e.OldItems.Cast<QueryModel>())
				{
                    deletedItem.PropertyChanged -= GadgetPropertyChanged;

				    foreach (GadgetToolboxDisplayModel displayModel in _gadgetDisplays.Where(x => x.QueryModel == deletedItem).ToList()) 
                    { 
					    _gadgetDisplays.Remove(displayModel);
				    }
				}
			}
		}

		#endregion
	
	}
}
