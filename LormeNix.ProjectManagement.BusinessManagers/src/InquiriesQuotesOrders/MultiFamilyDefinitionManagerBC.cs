using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of multi family definitions.
    /// </summary>
    public class MultiFamilyDefinitionManagerBC : RootEntityManagerBC<MultiFamilyDefinition, MultiFamilyDefinitionManagerBC>, IMultiFamilyDefinitionManagerBC
    {
        protected override bool Realize(MultiFamilyDefinition entity)
        {
            return true;
        }

        /// <summary>
        /// The multi family definition of the project (its phase, level and release aliases), read
        /// from the database; a blank definition where the project has none saved.
        /// </summary>
        public MultiFamilyDefinition GetMultiFamilyDefinitionByProjectId(long projectDbId)
        {
            return ((MultiFamilyDefinitionDAC)DAC).GetMultiFamilyDefinitionsByProjectId(projectDbId);
        }
    }
}
