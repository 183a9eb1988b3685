/*
 * Offers a sorted list of effective-date-type entries that the user can pick to attach rate types
 * to a rate group's effective date, and lets the user create a new rate type from the same dialog.
 * Initialize takes the candidate collection, wraps it in the view and subscribes to
 * UpdateDedicateSearchEvent. When a RateTypeViewModel publishes a newly added rate type,
 * OnRateTypeCreated builds an entry for it against SelectedRateGroupEffectiveDate and adds it to
 * the list. OnOk only copies the user's selection into SelectedRateGroupEffectiveDateTypes and
 * closes; it saves nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Admin.UI.Events;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Admin.UI.Dialogs
{
    public class AvailableRateTypesViewModel : EmptyViewModel
    {
        #region data fields

        private readonly IEventAggregator _eventAggregator;
        private readonly OperationsCostsManagementService _operationsCostManagementService;
        private DelegateCommand<object> _addRateTypeCommand;
        private DelegateCommand<object> _okCommand;
        private RateGroup _rateGroup;
        private RateGroupEffectiveDate _selectedRateGroupEffectiveDate;
        private ListCollectionView _availableRateTypesView;
        /// <summary>
        /// The caller's collection, held by reference: the view wraps it and OnRateTypeCreated adds
        /// new entries to it, so the caller's collection grows with them.
        /// </summary>
        private EntityCollection<RateGroupEffectiveDateTypes> _rateGroupEffectiveDateTypes;
        /// <summary>
        /// Null until OnOk runs; each OK replaces it with a new collection.
        /// </summary>
        private EntityCollection<RateGroupEffectiveDateTypes> _selectedRateGroupEffectiveDateTypes;

        /// <summary>
        /// Passed on unchanged to ShowNewRateTypeDialog.
        /// </summary>
        private readonly System.Guid _shellId;

        #endregion data fields

        #region properties

        /// <summary>
        /// The available rate types for a rate group to associate.
        /// </summary>
        public ListCollectionView AvailableRateTypesView
        {
            get { return _availableRateTypesView; }
            set
            {
                if (_availableRateTypesView != value)
                {
                    _availableRateTypesView = value;
                    OnPropertyChanged("AvailableRateTypesView");
                }
            }
        }

        /// <summary>
        /// the selected rate types (from AvailableRateTypesView) by user.
        /// </summary>
        public EntityCollection<RateGroupEffectiveDateTypes> SelectedRateGroupEffectiveDateTypes => _selectedRateGroupEffectiveDateTypes;

        /// <summary>
        /// The rate group to assocaite eith rate
        /// </summary>
        public RateGroup RateGroup
        {
            get { return _rateGroup; }
            set { _rateGroup = value; }
        }

        /// <summary>
        /// The selected reate group effective date (a.k.a Rate) to assocaite with rate type(s)
        /// </summary>
        public RateGroupEffectiveDate SelectedRateGroupEffectiveDate
        {
            get { return _selectedRateGroupEffectiveDate; }
            set { _selectedRateGroupEffectiveDate = value; }
        }
        public string Title => Resource.RateType_ListOfAvailableRateTypes;

        public DelegateCommand<object> AddRateTypeCommand => _addRateTypeCommand;

        /// <summary>
        /// add user seleted rate type(s) to the selected rate group.
        /// </summary>
        public DelegateCommand<object> OkCommand => _okCommand;

        #endregion properties

        public AvailableRateTypesViewModel(IEventAggregator eventAggregator, OperationsCostsManagementService operationsCostsManagementService, System.Guid shellId)
        {
            _eventAggregator = eventAggregator;
            _operationsCostManagementService = operationsCostsManagementService;
            _shellId = shellId;
            // Both commands exist from construction, unlike the dialog data, which Initialize and
            // the RateGroup and SelectedRateGroupEffectiveDate setters supply.
            _addRateTypeCommand = new DelegateCommand<object>(OnAddRateType);
            _okCommand = new DelegateCommand<object>(OnOk);
        }

        public void Initialize(EntityCollection<RateGroupEffectiveDateTypes> rateGroupEffectiveDateTypes)
        {
            _rateGroupEffectiveDateTypes = rateGroupEffectiveDateTypes;

            // With a null collection no subscription is made and the view stays null.
            if (_rateGroupEffectiveDateTypes != null)
            {
                // The filter lets through only events that carry data and come from a
                // RateTypeViewModel; UIThread delivery lets the handler replace the bound view,
                // and false for keepSubscriberReferenceAlive makes Prism hold the subscriber
                // weakly.
                this._eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Subscribe(OnRateTypeCreated, ThreadOption.UIThread, false,
                   args => args.Data != null && args.Sender is RateTypeViewModel);

                _availableRateTypesView = new ListCollectionView(_rateGroupEffectiveDateTypes);
                // The sort path reaches into each entry's RateType, ordering the list by rate type
                // name.
                _availableRateTypesView.SortDescriptions.Add(new SortDescription("RateType.Name", ListSortDirection.Ascending));
                this._availableRateTypesView.MoveCurrentToFirst();
            }
        }

        /// <summary>
        /// occurs on Published new Rate Type event
        /// </summary>
        /// <param name="args"></param>
        private void OnRateTypeCreated(UpdateDedicateSearchEventArgs args)
        {
            if (args != null)
            {
                var info = args.Data;
                // Only AddNew events are handled; events in other modes leave the list unchanged.
                if (info != null && args.DedicatedSearchEnum == LormeNix.Foundation.UI.ViewModel.Mode.AddNew)
                {
                    // The rate type is reloaded by its Id through the service instead of using the
                    // instance carried by the event.
                    var rateType = _operationsCostManagementService.GetRateType(((RateType)info).Id);
                    // The new entry is built for the currently selected effective date; when the
                    // service returns null nothing is added.
                    RateGroupEffectiveDateTypes rateGroupEffectiveDateType = _operationsCostManagementService.CreateRateGroupEffectiveDateTypes(rateType, _selectedRateGroupEffectiveDate);
                    if (rateGroupEffectiveDateType != null)
                    {
                        _rateGroupEffectiveDateTypes.Add(rateGroupEffectiveDateType);
                        // A new view replaces the old one through the property so a change
                        // notification is raised; the sort is added again because it belongs to
                        // the view, and the new entry becomes current.
                        AvailableRateTypesView = new ListCollectionView(_rateGroupEffectiveDateTypes);
                        AvailableRateTypesView.SortDescriptions.Add(new SortDescription("RateType.Name", ListSortDirection.Ascending));
                        AvailableRateTypesView.MoveCurrentTo(rateGroupEffectiveDateType);
                    }
                }
            }
        }

        private void OnAddRateType(object parameter)
        {
            // Nothing happens unless the rate group, its configuration block and its organization
            // are all set.
            if (_rateGroup != null && _rateGroup.ConfigurationBlock != null && _rateGroup.ConfigurationBlock.Organization != null)
            {
                // The group's discount flag is passed to the new-type dialog together with the
                // organization and the shell id.
                bool isDiscount = _operationsCostManagementService.IsDiscount(_rateGroup);
                _operationsCostManagementService.ShowNewRateTypeDialog(_rateGroup.ConfigurationBlock.Organization, isDiscount, this._shellId);
            }
        }

        private void OnOk(object parameter)
        {
            // Any parameter that is not a list leaves the dialog open and the previous selection
            // unchanged.
            if (parameter is IList list)
            {
                RateGroupEffectiveDateTypes[] rateGroupEffectiveDateTypes = new RateGroupEffectiveDateTypes[list.Count];
                list.CopyTo(rateGroupEffectiveDateTypes, 0);
                _selectedRateGroupEffectiveDateTypes = new EntityCollection<RateGroupEffectiveDateTypes>();
                _selectedRateGroupEffectiveDateTypes.AddRange(rateGroupEffectiveDateTypes);
                OnRequestClose();
            }
        }
    }
}
