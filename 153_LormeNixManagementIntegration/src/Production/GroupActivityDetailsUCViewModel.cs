/*
 * Prepares the lookup data that a group activity details view binds to, for one group activity
 * configuration in one facility. The constructor loads everything at once. It fetches the
 * facility's work stations, then the labor cost and cutting schemes from the associates provider,
 * using a parameter whose owner type follows the configuration's group type. It also fetches the
 * active payment terms of the facility's organization. Each list is wrapped in a collection view
 * or an observable collection and exposed through properties. The group type lists and the two
 * group flags are left for callers to set.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Invoices;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.ApplicationFramework.AssociateParameters;
using LormeNix.Management.ApplicationFramework.ProjectsAssociatesProvider;
using LormeNix.Management.Common.UI.Helpers;
using LormeNix.ManagementApp.Interfaces.Production;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using ProjectsAssociatesProvider = LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider;

namespace LormeNix.Management.Integration.Production
{
    public class GroupActivityDetailsUCViewModel : ObservableObject
    {
        /// <summary>
        /// Holds the configuration exactly as passed in; it is exposed read-only and never
        /// replaced.
        /// </summary>
        private GroupActivityConfiguration _groupActivityConfiguration;
        /// <summary>
        /// Both group type lists start null and nothing in this class fills them, so they stay null
        /// until a caller assigns them.
        /// </summary>
        private List<ApplicationSelectionListItem> _productionGroupTypes = null;
        private List<ApplicationSelectionListItem> _deliveryGroupTypes = null;
        private ListCollectionView _workStations;
        private string _workStationNameString;
        private ICollectionView _laborCostSchemes;
        private ICollectionView _cuttingSchemes;
        private System.Collections.ObjectModel.ObservableCollection<IdValuePair> _paymentTerms;
        private bool _isProductionGroup = false;
        private bool _isDeliveryGroup = false;
        public GroupActivityDetailsUCViewModel(GroupActivityConfiguration config, Guid facilityId)
        {
            _groupActivityConfiguration = config;
            
            // Work station ids and names for the facility are fetched first; the three flags are
            // passed to the manager as they stand.
            var workStations = ManagerBCMapper.Instance.GetManagerBC<FacilityWorkStationManagerBC, FacilityWorkStation>().GetFacilityWorkStationIdAndNames(facilityId, true, false, false);
            
            var types = new Type[]
            {
                    typeof(LaborCostScheme),
                    typeof(CuttingScheme)
            };
            // Any group type other than Production falls through to the delivery group owner type,
            // so the schemes returned are the ones associated with structure delivery groups in
            // that facility.
            ISupplyAssociatesParameter supplyParameter = null;
            if (config.GroupType == LormeNix.ManagementApp.Interfaces.Production.GroupType.Production)
            {
                supplyParameter = new GroupAssociatesParameter
                {
                    OwnerType = typeof(LormeNix.ProjectManagement.BusinessEntities.Groups.StructureProductionGroup),
                    BusinessLevelParameter = new BusinessLevelAssociatesParameter
                    {
                        FacilityId = facilityId,
                    },
                };
            }
            else
            {
                supplyParameter = new GroupAssociatesParameter
                {
                    OwnerType = typeof(LormeNix.ProjectManagement.BusinessEntities.Groups.StructureDeliveryGroup),
                    BusinessLevelParameter = new BusinessLevelAssociatesParameter
                    {
                        FacilityId = facilityId,
                    },
                };
            }
            // The provider's result is cast to a dictionary keyed by the requested types; a type
            // that is absent from it leaves its field null.
            var result = (Dictionary<Type, object>)ProjectsAssociatesProvider.AssociatesProvider.GetAssociates(types, supplyParameter);
            foreach (var pair in result)
            {
                // Any key that is not LaborCostScheme is treated as the cutting schemes, which
                // holds as long as only these two types are requested.
                if (pair.Key == typeof(LaborCostScheme))
                {
                    var list = pair.Value as IEnumerable<IdValuePair>;
                    _laborCostSchemes = new ListCollectionView(list.ToList());
                }
                else
                {
                    var list = pair.Value as IEnumerable<IdValuePair>;
                    _cuttingSchemes = new ListCollectionView(list.ToList());
                }
            }
            _workStations = new ListCollectionView(workStations.ToList());
            // Payment terms come from the organization of the facility the facility manager
            // returns for facilityId, limited to active terms, then passed through the helper to
            // become an observable collection.
            _paymentTerms = CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(ManagerBCMapper.Instance.GetManagerBC<PaymentTermManagerBC, PaymentTerm>().GetActivePaymentTermNamesByOrganization(ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId)));
        }

        public GroupActivityConfiguration GroupActivityConfiguration
        {
            get { return _groupActivityConfiguration; }
        }

        public List<ApplicationSelectionListItem> ProductionGroupTypes
        {
            get
            {
                return _productionGroupTypes;
            }
            set
            {
                Set(ref _productionGroupTypes, value);
            }
        }

        public List<ApplicationSelectionListItem> DeliveryGroupTypes
        {
            get
            {
                return _deliveryGroupTypes;
            }
            set
            {
                Set(ref _deliveryGroupTypes, value);
            }
        }

        /// <summary>
        /// Each collection setter goes through the base Set helper rather than assigning the field
        /// directly.
        /// </summary>
        public ListCollectionView WorkStations
        {
            get => _workStations;
            set => Set(ref _workStations, value);
        }
        public string WorkStationNameString
        {
            get => _workStationNameString;
            set => Set(ref _workStationNameString, value);
        }
        public ICollectionView CuttingSchemes
        {
            get => _cuttingSchemes;
            set => Set(ref _cuttingSchemes, value);
        }
        public ICollectionView LaborCostSchemes
        {
            get => _laborCostSchemes;
            set => Set(ref _laborCostSchemes, value);
        }
        public System.Collections.ObjectModel.ObservableCollection<IdValuePair> PaymentTerms
        {
            get => _paymentTerms;
            set => Set(ref _paymentTerms, value);
        }

        /// <summary>
        /// These two flags assign their fields directly, unlike the properties above, so changing
        /// them does not go through Set.
        /// </summary>
        public bool IsProductionGroup { get => _isProductionGroup; set => _isProductionGroup = value; }
        public bool IsDeliveryGroup { get => _isDeliveryGroup; set => _isDeliveryGroup = value; }
    }
}
