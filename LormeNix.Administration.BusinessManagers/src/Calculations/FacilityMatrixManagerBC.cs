using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Calculations
{
    /// <summary>
    /// The manager controller of facility matrices.
    /// </summary>
    public class FacilityMatrixManagerBC : RootEntityManagerBC<FacilityMatrix, FacilityMatrixManagerBC>
    {
        protected override bool Realize(FacilityMatrix entity)
        {
            return true;
        }
    }
}
