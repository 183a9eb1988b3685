using System;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The references a saved version of a transaction keeps (the transaction service, part 182,
    /// registers them before the version is saved).
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// Records the version's references as used in the project facility's numbering systems:
        /// the transaction's reference under the order transaction system, and each structure's under
        /// the structure system, so that the numbering hands them to nothing else. Nothing is
        /// recorded without a project facility, or for a category the facility numbers with no
        /// system.
        /// </summary>
        public void RegisterReferencesForVersion(OrderTransaction version, Project project)
        {
            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            if (project?.Facility == null)
            {
                return;
            }

            var numberingSystemManager = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
            NumberingSystem transactionSystem = numberingSystemManager.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.OrderTransaction);
            numberingSystemManager.SaveUsedReferencesOwner(transactionSystem, version.Reference, version.DatabaseId, project.Id, version.Id, null);

            NumberingSystem structureSystem = numberingSystemManager.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.Structure);
            foreach (Structure structure in version.Structures)
            {
                numberingSystemManager.SaveUsedReferencesOwner(structureSystem, structure.Reference, structure.DatabaseId, project.Id, version.Id, structure.Id);
            }
        }
    }

    public partial interface IOrderTransactionManagerBC
    {
        void RegisterReferencesForVersion(OrderTransaction version, Project project);
    }
}
