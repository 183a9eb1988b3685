/*
 * Binds AssociatedFormula to the child-entity business component base and adds no members of its
 * own.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    public class AssociatedFormulaBC : ChildEntityBC<AssociatedFormula>
    {
        #region Methods
        #endregion Methods
    }
}
