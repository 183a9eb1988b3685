using System;
using System.Collections.Generic;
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
    /// a project belongs to.
    /// </summary>
    public sealed class ApplicationModel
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

        private ApplicationModel()
        {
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
