/*
 * Lets the user pick active rate groups that a given rate type can be attached to, attaches the
 * rate type to each picked group's effective dates, saves the groups and announces the change.
 * Initialize must run first: it builds a dictionary from cloned rate groups to the one
 * effective-date-types entry matching the rate type, and the list view shows those keys. OnOk uses
 * that dictionary to find each selected group's entry and adds it to the current and later
 * effective dates. It then calls DoSave, which updates each group through CommonService, and
 * PostSave, which publishes UpdateDedicateSearchEvent when no error came back, and then asks to
 * close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Admin.UI.Events;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI.Services;
using Prism.Commands;
using Prism.Events;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Admin.UI.Dialogs
{
    public class AvailableRateGroupsViewModel : SavableBaseViewModel
    {
        #region data fields

        private readonly IEventAggregator _eventAggregator;
        private readonly OperationsCostsManagementService _operationsCostManagementService;

        #endregion data fields

        #region properties

        private RateType _rateType;
        private ListCollectionView _availableRateGroupsView;
        /// <summary>
        /// Maps each offered rate group (a clone) to the single effective-date-types entry found
        /// for the dialog's rate type; its keys fill the list view and OnOk reads the values back
        /// for the selected groups.
        /// </summary>
        private Dictionary<RateGroup, RateGroupEffectiveDateTypes> _rateGroupEffectiveDateTypesDictionary;
        /// <summary>
        /// Null until OnOk runs; GetModel returns it, so DoSave and PostSave work on the user's
        /// selection.
        /// </summary>
        private EntityCollection<RateGroup> _selectedRateGroups;

        /// <summary>
        /// Fetched once in the constructor from the ManagerBCMapper singleton and used by
        /// Initialize to load the rate groups under the rate type's configuration block.
        /// </summary>
        private readonly RateGroupManagerBC _rateGroupManagerBC;

        /// <summary>
        /// the list of available rate group types for user to select.
        /// </summary>
        public ListCollectionView AvailableRateGroupsView
        {
            get { return _availableRateGroupsView; }
            set
            {
                // Raises the change notification only when a different view instance is assigned;
                // Initialize writes the field directly and raises none.
                if (_availableRateGroupsView != value)
                {
                    _availableRateGroupsView = value;
                    OnPropertyChanged("AvailableRateGroupsView");
                }
            }
        }

        /// <summary>
        /// the list of available rate groups selected by user.
        /// </summary>
        public EntityCollection<RateGroup> SelectedRateGroups => _selectedRateGroups;
        public RateType RateType
        {
            get
            {
                return _rateType;
            }

            set
            {
                // Compares references, so assigning the same RateType again raises no
                // notification.
                if (_rateType != value)
                {
                    _rateType = value;
                    OnPropertyChanged("RateType");
                }
            }
        }

        public string Title => Resource.RateType_ListOfAvailableRateGroups;

        private DelegateCommand<object> _okCommand;

        /// <summary>
        /// add one or multiple user selected rate group(s) to current rate type.
        /// </summary>
        public DelegateCommand<object> OkCommand
        {
            // Null until Initialize runs with a non-null rate type, since only that path creates
            // the command.
            get
            {
                return _okCommand;
            }
            set
            {
                _okCommand = value;
            }
        }

        #endregion properties

        /// <summary>
        /// After construction the dialog has no rate type, command or list; Initialize supplies
        /// them.
        /// </summary>
        public AvailableRateGroupsViewModel(IEventAggregator eventAggregator,
                                            OperationsCostsManagementService operationsCostsManagementService,
                                            SavableViewModelDependencies dependencies) : base(dependencies)
        {
            _eventAggregator = eventAggregator;
            _operationsCostManagementService = operationsCostsManagementService;
            _rateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, RateGroup>();
        }

        public void Initialize(RateType rateType)
        {
            _rateType = rateType;
            // A null rate type leaves the command, the dictionary and the view all null.
            if (_rateType != null)
            {
                _okCommand = new DelegateCommand<object>(OnOk);

                // The organization comes from the rate type's configuration block and is cast to
                // the common Organization type that the lookups below take.
                LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization organization = _rateType.ConfigurationBlock.Organization as LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization;
                ConfigurationBlockManagerBC.GetInOrganizationByType<RateGroupConfigurationBlockElement>(organization);

                bool isDiscount = _operationsCostManagementService.IsDiscount(_rateType);
                _operationsCostManagementService.GetRateGroupsByOrganization(organization, isDiscount);

                // Rebuilt on every call, so a second Initialize replaces the earlier offers.
                _rateGroupEffectiveDateTypesDictionary = new Dictionary<RateGroup, RateGroupEffectiveDateTypes>();
                // Loads the rate groups whose parent is the rate type's configuration block; each
                // item is cast back to RateGroup.
                foreach (var rateGroupViewModel in new ListCollectionView(_rateGroupManagerBC.GetByParent((LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)_rateType.ConfigurationBlock, new List<RateGroup>()).ToList()))
                {
                    RateGroup rateGroup = rateGroupViewModel as RateGroup;
                    // Only active groups that have a configuration effective date are considered;
                    // inactive ones and those without one are never offered.
                    if (rateGroup.ConfigurationEffectiveDate != null && rateGroup.IsActive)
                    {
                        IEnumerable<RateGroupEffectiveDateTypes> rateGroupEffectiveDateTypes =
                            rateGroup.ConfigurationEffectiveDate.RateGroupEffectiveDateTypes;

                        // The service narrows the group's effective-date-types to those available
                        // for its block, effective date and type id.
                        foreach (RateGroupEffectiveDateTypes effectiveDateTypes in
                            _operationsCostManagementService.GetAvailableRateGroupEffectiveDateTypes(rateGroup.ConfigurationBlock,
                                                                                                     rateGroupEffectiveDateTypes,
                                                                                                     rateGroup.ConfigurationEffectiveDate,
                                                                                                     rateGroup.TypeId))
                        {
                            // The first available entry whose rate type has the same identity as
                            // the dialog's rate type is kept, and break stops the scan, so one
                            // loaded group yields at most one entry.
                            if (ManagerBCHelper.HasSameIdentity(effectiveDateTypes.RateType, _rateType)
                                && !_rateGroupEffectiveDateTypesDictionary.ContainsKey(rateGroup))
                            {
                                // The key is a clone of the loaded group, and the list view below
                                // is built from these keys, so the items shown are the same
                                // objects that serve as keys when OnOk looks them up.
                                _rateGroupEffectiveDateTypesDictionary.Add(rateGroup.Clone() as RateGroup, effectiveDateTypes);
                                break;
                            }
                        }
                    }
                }

                // The offered groups are copied into an EntityCollection in dictionary key order
                // and wrapped in a new view; the first item becomes current.
                var rateGroupsForListView = new EntityCollection<RateGroup>();
                rateGroupsForListView.AddRange(_rateGroupEffectiveDateTypesDictionary.Keys.ToArray());
                _availableRateGroupsView = new ListCollectionView(rateGroupsForListView);
                _availableRateGroupsView.MoveCurrentToFirst();
            }
        }

        /// <summary>
        /// apply user selection
        /// </summary>
        /// <param name="parameter"></param>
        private void OnOk(object parameter)
        {
            // The command parameter is read as the list of selected items; any other value,
            // including null, does nothing and leaves the dialog open.
            IList list = parameter as IList;
            if (list != null)
            {
                // The selection is copied into a fresh collection, so _selectedRateGroups does not
                // share the list instance passed in.
                RateGroup[] rateGroups = new RateGroup[list.Count];
                list.CopyTo(rateGroups, 0);
                _selectedRateGroups = new EntityCollection<RateGroup>();
                _selectedRateGroups.AddRange(rateGroups);

                foreach (RateGroup rateGroup in _selectedRateGroups)
                {
                    // Sorting the group's effective dates ascending by EffectiveDate puts every
                    // later date after the current one, which the index loop below relies on.
                    ListCollectionView effectiveDatesView = new ListCollectionView(rateGroup.EffectiveDates.ToList());
                    effectiveDatesView.SortDescriptions.Add(new SortDescription("EffectiveDate", ListSortDirection.Ascending));

                    // Wraps the group's matched entry in a one-element array, the form the service
                    // calls take; a selected group that is not a dictionary key makes the indexer
                    // throw KeyNotFoundException.
                    RateGroupEffectiveDateTypes[] rateRateGroupEffectiveDateTypes = { this._rateGroupEffectiveDateTypesDictionary[rateGroup] };

                    RateGroupEffectiveDate currentEffectiveDate = rateGroup.CurrentEffectiveDate;
                    if (currentEffectiveDate != null)
                    {
                        // The current effective date gets the entry through AddRateTypes and each
                        // later date through AddRateTypesToFutureEffectiveDate; earlier dates are
                        // left alone.
                        _operationsCostManagementService.AddRateTypes(currentEffectiveDate, rateRateGroupEffectiveDateTypes);

                        // Example: dates sorted as A, B, C with B current give index 1, so only C,
                        // at index 2, takes the future call. If the current date is not in the
                        // view, IndexOf returns -1 and the loop starts at index 0, covering every
                        // date.
                        int currentIndex = effectiveDatesView.IndexOf(currentEffectiveDate);
                        for (int i = (currentIndex + 1); i < effectiveDatesView.Count; i++)
                        {
                            var effectiveDateViewModel = (RateGroupEffectiveDate)effectiveDatesView.GetItemAt(i);
                            _operationsCostManagementService.AddRateTypesToFutureEffectiveDate(effectiveDateViewModel,
                                                                                               rateRateGroupEffectiveDateTypes);
                        }
                    }
                    else
                    {
                        // Without a current effective date, every date in the view, from index 0,
                        // is treated as a future one.
                        for (int i = 0; i < effectiveDatesView.Count; i++)
                        {
                            var effectiveDateViewModel = (RateGroupEffectiveDate)effectiveDatesView.GetItemAt(i);
                            _operationsCostManagementService.AddRateTypesToFutureEffectiveDate(effectiveDateViewModel,
                                                                                               rateRateGroupEffectiveDateTypes);
                        }
                    }
                }

                // The save runs only after all selected groups were changed; PostSave gets its
                // result and the dialog closes whether or not an error came back.
                var info = DoSave();
                PostSave(info);

                this.OnRequestClose();
            }
        }

        protected override object GetModel()
        {
            // Null before OK, which sends DoSave to the base implementation.
            return _selectedRateGroups;
        }

        protected override ResultInfo DoSave()
        {
            // The pattern match fails on null, so nothing is updated here unless OnOk built the
            // selection.
            if (GetModel() is EntityCollection<RateGroup> rateGroups)
            {
                CommonService updateService = new CommonService();
                foreach (RateGroup rateGroup in rateGroups)
                {
                    // Each group is updated on its own; the first result with an error is returned
                    // at once and later groups are not sent.
                    var info = updateService.Update(rateGroup);
                    if (info.HasError)
                    {
                        return info;
                    }
                }
            }
            else
            {
                return base.DoSave();
            }
            // Reached only when every update succeeded, including when the selection was empty.
            return ResultInfo.ValidResult;
        }

        protected override void PostSave(ResultInfo info)
        {
            // The event carries the selected groups and the current Mode and is published only on
            // success; the base PostSave runs in both cases.
            if (!info.HasError)
            {
                this._eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Publish(
                    new UpdateDedicateSearchEventArgs(this, this.SelectedRateGroups, this.Mode));
            }

            base.PostSave(info);
        }
    }
}
