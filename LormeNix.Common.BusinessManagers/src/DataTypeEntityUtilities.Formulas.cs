using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers
{
    public static partial class DataTypeEntityUtilities
    {
        /// <summary>
        /// Works out the value of a formula-typed value (a variable whose constant is a dynamic
        /// formula, part 182's variables and import) over the calculators given, as the user defined
        /// values' formula fields are worked out: the formula is read by its id and its result
        /// becomes the value. Gives false, leaving the value as it was, where the formula can't be
        /// found or its result has errors.
        /// </summary>
        public static bool CalculateFormulaValue(IDataTypeEntityValue value, Guid formulaId, IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            Formula formula = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().Get(formulaId);
            if (formula == null)
            {
                return false;
            }

            var result = formula.CalculateResult(calculators ?? Enumerable.Empty<IDynamicPropertyCalculator>());
            if (result == null || result.HasError)
            {
                return false;
            }

            value.Value = result.ToString();
            return true;
        }
    }
}
