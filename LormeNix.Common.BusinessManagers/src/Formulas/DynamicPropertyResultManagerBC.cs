using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessLogic.Formulas;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.Formulas
{
    /// <summary>
    /// The manager of the dynamic property results stored for their owners (a model import stores
    /// its structure's model search values, part 182).
    /// </summary>
    public static class DynamicPropertyResultManagerBC
    {
        /// <summary>
        /// Saves the results through the results' business controller (its stored procedures); nothing
        /// is sent where there are none.
        /// </summary>
        public static void SaveResults(IEnumerable<DynamicPropertyResult> results)
        {
            List<DynamicPropertyResult> resultsToSave = results?.ToList();
            if (resultsToSave == null || resultsToSave.Count == 0)
            {
                return;
            }

            var transactionManager = new TransactionManager(DataContextBuilder.DefaultContext);
            transactionManager.ExecuteMethodInNonEntityBC(
                typeof(DynamicPropertyResultBC).Name,
                DynamicPropertyResultBC.CustomFunction.SaveResults,
                new object[] { resultsToSave });
        }
    }
}
