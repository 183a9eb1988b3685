using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Calculations
{
    /// <summary>
    /// The manager controller of matrices.
    /// </summary>
    public class MatrixManagerBC : RootEntityManagerBC<Matrix, MatrixManagerBC>
    {
        protected override bool Realize(Matrix entity)
        {
            return true;
        }
    }
}
