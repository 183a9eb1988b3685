using System;
using System.Collections;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.EngineeringProperties;
using LormeNix.Infrastructure.Entity;
using Daldaren.Configuration;

namespace Daldaren.SuiteHelpers
{
    /// <summary>
    /// This class is used by the designers to keep from loading the formulas each time an
    /// option is changed, or when logging on.
    /// </summary>
    public static class FormulaAccessor
    {
        /// <summary>
        /// Gets a formula object from the optimizer.
        /// </summary>
        /// <param name="formulaId"></param>
        /// <returns></returns>
        public static Formula Get(Guid formulaId)
        {
            // An empty id, or one already recorded as missing, returns null without a database
            // call.
            if(formulaId == Guid.Empty || MissingFormulaIDManager.Contains(formulaId))
            {
                return null;
            }

            if (ConfigurationRouter.ReadFromDB)
            {
                var formula = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().Get(formulaId, null);
                // A lookup that finds nothing is remembered, so repeated requests for the same id
                // skip the database until the missing-id cache is cleared.
                if(formula == null)
                {
                    MissingFormulaIDManager.Add(formulaId);
                }
                return formula;
            }

            // Without the database, formulas are never available.
            return null;
        }

        /// <summary>
        /// Unlike Get, this ignores ReadFromDB and always queries the manager.
        /// </summary>
        public static IList PreLoadAll()
        {
            return ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().GetAllItems(null, Guid.Empty, null);
        }
    }
}
