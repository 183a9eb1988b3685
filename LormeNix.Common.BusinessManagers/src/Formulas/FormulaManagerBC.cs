using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.Formulas
{
    /// <summary>
    /// The manager of the formulas that property values and calendars refer to.
    /// </summary>
    public class FormulaManagerBC : RootEntityManagerBC<Formula, FormulaManagerBC>
    {
        /// <summary>
        /// A formula holds no child entities.
        /// </summary>
        protected override bool Realize(Formula entity)
        {
            return true;
        }
    }
}
