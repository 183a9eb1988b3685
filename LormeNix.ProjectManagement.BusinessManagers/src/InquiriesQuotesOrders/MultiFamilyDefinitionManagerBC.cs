using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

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
    }
}
