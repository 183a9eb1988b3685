using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// Management's application model: who is signed in, the operating company and the system
    /// settings, which the program sets after log-on, and the events that its screens share; the
    /// numbering systems of each configuration block, and the order transaction that an entity of
    /// a project belongs to. It is also the application's model of loaded entities (part 227's
    /// <see cref="AppModelBase"/>): its lists follow the entities added and removed, its root
    /// organization is the operating company, and a deleted configuration block's items leave it.
    /// </summary>
    public sealed partial class ApplicationModel : AppModelBase
    {
        public static ApplicationModel Instance { get; } = new ApplicationModel();

        public static User CurrentUser { get; set; }

        public static Business OperatingCompany { get; set; }

        public static SystemSettings SystemSetting { get; set; }

        /// <summary>
        /// The component detail mappings (the labour costing's component details, with the attributes
        /// of their conditions), which the program loads after log-on.
        /// </summary>
        public static List<ComponentDetailMapping> ComponentDetails { get; set; } = new List<ComponentDetailMapping>();

        /// <summary>
        /// Raised when the user asks to sign in as someone else; the program that holds the log-on
        /// handles it.
        /// </summary>
        public static event EventHandler LogonAsDifferentUserRequested;

        public event EventHandler NotificationCountChanged;

        public ApplicationModel()
        {
        }

        /// <summary>
        /// The loaded entities of the application, which the program fills after log-on.
        /// </summary>
        public static ObservableCollection<TrackingPointDefinitionGroup> TrackingPointDefinitionGroups { get; } = new ObservableCollection<TrackingPointDefinitionGroup>();

        public static ObservableCollection<LaborWorkType> LaborWorkTypes { get; } = new ObservableCollection<LaborWorkType>();

        public static ObservableCollection<ApplicationSelectionListCategory> SelectionListCategories { get; } = new ObservableCollection<ApplicationSelectionListCategory>();

        public static ObservableCollection<Country> Countries { get; } = new ObservableCollection<Country>();

        /// <summary>
        /// The queries (gadgets) loaded for the signed-in user, which the dashboard's toolbox lists.
        /// </summary>
        public static ObservableCollection<QueryModel> AvailableQueries { get; } = new ObservableCollection<QueryModel>();

        /// <summary>
        /// The assembly work stations offered to the labour cost conditions (an empty choice first).
        /// </summary>
        public static ObservableCollection<IdValuePair> AssemblyWorkStationsNames { get; } = new ObservableCollection<IdValuePair>();

        public static GenericBlockDictionary<RateType> RateTypes { get; } = new GenericBlockDictionary<RateType>();

        public static GenericBlockDictionary<TaxRateType> TaxRateTypes { get; } = new GenericBlockDictionary<TaxRateType>();

        /// <summary>
        /// Each organization's employees, by the organization's id.
        /// </summary>
        public static Dictionary<Guid, ObservableCollection<Employee>> Employees { get; } = new Dictionary<Guid, ObservableCollection<Employee>>();

        public static SecuritySettings SecuritySettings { get; set; }

        private Dictionary<string, IList> _typeLists;

        public override Dictionary<string, IList> TypeListDictionary => _typeLists ?? (_typeLists = new Dictionary<string, IList>
        {
            { typeof(TrackingPointDefinitionGroup).FullName, TrackingPointDefinitionGroups },
            { typeof(LaborWorkType).FullName, LaborWorkTypes },
            { typeof(ApplicationSelectionListCategory).FullName, SelectionListCategories },
            { typeof(Country).FullName, Countries },
            { typeof(QueryModel).FullName, AvailableQueries },
        });

        public override T GetModelInterface<T>()
        {
            return this as T;
        }

        public override IOrganization RootOrganization
        {
            get { return OperatingCompany; }
        }

        /// <summary>
        /// The items of a deleted configuration block leave the block lists.
        /// </summary>
        public override void Remove(Guid blockId)
        {
            NumberingSystems.AllItems.Remove(blockId);
            RateTypes.AllItems.Remove(blockId);
            TaxRateTypes.AllItems.Remove(blockId);
        }

        public static void RequestLogonAsDifferentUser()
        {
            LogonAsDifferentUserRequested?.Invoke(Instance, EventArgs.Empty);
        }

        public void PublishNotificationCountChangedEvent()
        {
            NotificationCountChanged?.Invoke(this, EventArgs.Empty);
        }

        private static readonly GenericBlockDictionary<NumberingSystem> _numberingSystems = new GenericBlockDictionary<NumberingSystem>();

        public static GenericBlockDictionary<NumberingSystem> NumberingSystems
        {
            get { return _numberingSystems; }
        }

        /// <summary>
        /// Walks up from the entity through the loaded entities (structures and items name their
        /// transaction, other entities their parent) to its order transaction; null when the chain
        /// leaves the loaded entities.
        /// </summary>
        public static OrderTransaction GetOrderTransactionFromChild(BaseEntity child)
        {
            BaseEntity entity = child;
            while (entity != null)
            {
                if (entity is OrderTransaction)
                {
                    return (OrderTransaction)entity;
                }

                Guid parentId;
                if (entity is Structure)
                {
                    parentId = ((Structure)entity).TransactionsId;
                }
                else if (entity is Item)
                {
                    parentId = ((Item)entity).OrderTransactionId;
                }
                else if (entity is IParentId)
                {
                    parentId = ((IParentId)entity).ParentId;
                }
                else
                {
                    return null;
                }

                entity = EntityCache.IdMapperInstance != null ? EntityCache.IdMapperInstance.GetValue(parentId) : null;
            }

            return null;
        }
    }
}
