using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The project reads the projects screens (part 182) call: new projects with the facility's
    /// defaults, projects found by their transactions, the kind of a project (from its category),
    /// refreshes from the database, and the ids locked with a project (the project business
    /// controller's custom function, part 180).
    /// </summary>
    public partial class ProjectManagerBC
    {
        private static readonly HashSet<ApplicationSelectionListItemType> MultiFamilyCategories = new HashSet<ApplicationSelectionListItemType>
        {
            ApplicationSelectionListItemType.MultiFamily,
            ApplicationSelectionListItemType.MultiFamilyEngineering,
            ApplicationSelectionListItemType.MultiFamilyStructural,
            ApplicationSelectionListItemType.MultiFamilyWithPhases,
            ApplicationSelectionListItemType.MultifamilyMaster,
            ApplicationSelectionListItemType.MultiFamilyOrder,
            ApplicationSelectionListItemType.MultiFamilyQuote,
            ApplicationSelectionListItemType.ProjectCategoryMultiFamilyQuote,
            ApplicationSelectionListItemType.ProjectCategoryMultiFamilyOrder
        };

        private static readonly HashSet<ApplicationSelectionListItemType> TractCategories = new HashSet<ApplicationSelectionListItemType>
        {
            ApplicationSelectionListItemType.Tract,
            ApplicationSelectionListItemType.TractMasterProject,
            ApplicationSelectionListItemType.TractQuote,
            ApplicationSelectionListItemType.TractReleaseProject,
            ApplicationSelectionListItemType.TractChildProject,
            ApplicationSelectionListItemType.TractQuoteChildProject,
            ApplicationSelectionListItemType.TractQuoteMasterProject,
            ApplicationSelectionListItemType.ProjectCategoryTract,
            ApplicationSelectionListItemType.ProjectCategoryMasterTract,
            ApplicationSelectionListItemType.ProjectCategoryTractMaster,
            ApplicationSelectionListItemType.ProjectCategoryTractQuote,
            ApplicationSelectionListItemType.ProjectCategoryTractRelease,
            ApplicationSelectionListItemType.ProjectCategoryTractMasterQuote,
            ApplicationSelectionListItemType.ProjectCategoryTractQuoteVersioned
        };

        /// <summary>
        /// A new, unsaved project with the facility's defaults (first job category, tree sort, a
        /// blank postal address of the first postal address type in the facility's country).
        /// </summary>
        public Project CreateNewProject(Facility facility)
        {
            ApplicationSelectionListItem addressType = ApplicationSelectionListItemManagerBC
                .GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PostalAddressType, false)?
                .FirstOrDefault();
            return ProjectBC.CreateEntityWithFacilityDefault(facility, addressType);
        }

        /// <summary>
        /// The project that holds the order transaction with the id (and database id) given; null
        /// when there is no such transaction.
        /// </summary>
        public Project GetProjectByOrderTransactionId(Guid orderTransactionId, long? orderTransactionDbId = null)
        {
            OrderTransaction orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                .Get(orderTransactionId, orderTransactionDbId);
            return orderTransaction == null ? null : Get(orderTransaction.ProjectId);
        }

        /// <summary>
        /// The id and database id of each of the order transactions of the project with the
        /// database id.
        /// </summary>
        public IEnumerable<(Guid, long)> GetTransactionIdsByProjectId(long projectDbId)
        {
            Project project = GetByDatabaseId(projectDbId);
            if (project == null)
            {
                return Enumerable.Empty<(Guid, long)>();
            }

            return project.OrderTransactions.Select(ot => (ot.Id, ot.DatabaseId ?? 0)).ToList();
        }

        /// <summary>
        /// Whether the project with the database id is a multi family project (by its category).
        /// </summary>
        public bool IsProjectAMultiFamilyProject(long projectDbId)
        {
            return IsProjectOfCategory(projectDbId, MultiFamilyCategories);
        }

        /// <summary>
        /// Whether the project with the database id is a tract project (by its category).
        /// </summary>
        public bool IsProjectATractProject(long projectDbId)
        {
            return IsProjectOfCategory(projectDbId, TractCategories);
        }

        private bool IsProjectOfCategory(long projectDbId, ICollection<ApplicationSelectionListItemType> categories)
        {
            Project project = GetByDatabaseId(projectDbId);
            return project?.Category != null && categories.Contains(project.Category.ApplicationSelectionListItemType);
        }

        /// <summary>
        /// The project with the database id (its id read by the project controller's custom function).
        /// </summary>
        private Project GetByDatabaseId(long projectDbId)
        {
            Guid projectId = (Guid)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                ProjectBC.CustomFunction.GetProjectId, typeof(Project), projectDbId);
            return Get(projectId, projectDbId);
        }

        /// <summary>
        /// The ids of the entities under a project that are locked with it.
        /// </summary>
        public Guid[] GetChildIdsThatCanBeLocked(long projectDbId)
        {
            return (Guid[])TransactionManager.DefaultInstance.ExecuteCustomFunction(
                ProjectBC.CustomFunction.GetChildIdsThatCanBeLocked, typeof(Project), projectDbId);
        }

        /// <summary>
        /// Reads the project again from the database onto the instance given, its own fields only.
        /// </summary>
        public void RefreshProjectWithoutChildren(Project project)
        {
            Project stored = ReadStored(project);
            if (stored != null)
            {
                ManagerBCHelper.ShallowCopy(stored, project, EntityCacheFactory.Instance.GetCache<Project>());
            }
        }

        /// <summary>
        /// Reads the project again from the database onto the instance given, with its children.
        /// </summary>
        public void RefreshProject(Project project)
        {
            Project stored = ReadStored(project);
            if (stored != null)
            {
                ManagerBCHelper.DeepCopy(stored, project, EntityCacheFactory.Instance.GetCache<Project>());
            }
        }

        private Project ReadStored(Project project)
        {
            if (project == null)
            {
                return null;
            }

            return (Project)new TransactionManager(DAC.DataContext).Get(typeof(Project), project.Id, project.DatabaseId);
        }

        /// <summary>
        /// Takes a delivery or production group off its project.
        /// </summary>
        public static void RemoveGroup(Project project, ProjectGroup group)
        {
            switch (group)
            {
                case ProjectDeliveryGroup _:
                    ((System.Collections.IList)project.DeliveryGroups).Remove(group);
                    break;
                case ProjectProductionGroup _:
                    ((System.Collections.IList)project.ProductionGroups).Remove(group);
                    break;
            }
        }
    }
}
