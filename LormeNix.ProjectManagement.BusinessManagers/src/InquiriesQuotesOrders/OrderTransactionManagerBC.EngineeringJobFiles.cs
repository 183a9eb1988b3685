using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The engineering job files of a transaction's structures (the projects controller, part
    /// 182, writes them again after the structures' job names change).
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// Writes the engineering job file of each stored structure of the transaction (its job
        /// name and number, the transaction's and its own reference) through the structure
        /// manager, in the structure's model folder; a structure with no job name or no model
        /// folder gets none.
        /// </summary>
        public static void CreateEngineeringJobFiles(OrderTransaction orderTransaction, Project project)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            var engineeringFiles = orderTransaction.Structures
                .Where(structure => structure.DatabaseId.HasValue)
                .Select(structure => new EngineeringFileProperties
                {
                    StructureId = structure.Id,
                    StructureDatabaseId = structure.DatabaseId.Value,
                    StructureReference = structure.Reference,
                    TransactionReference = orderTransaction.Reference,
                    JobName = structure.JobName,
                    JobNumber = structure.JobNumber
                })
                .ToList();

            ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().CreateEngineeringJobFiles(engineeringFiles);
        }
    }
}
