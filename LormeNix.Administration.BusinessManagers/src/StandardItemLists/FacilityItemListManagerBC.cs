using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.StandardItemLists
{
    /// <summary>
    /// The manager controller of facility item lists.
    /// </summary>
    public class FacilityItemListManagerBC : RootEntityManagerBC<FacilityItemList, FacilityItemListManagerBC>
    {
        protected override bool Realize(FacilityItemList entity)
        {
            return true;
        }
    }
}
