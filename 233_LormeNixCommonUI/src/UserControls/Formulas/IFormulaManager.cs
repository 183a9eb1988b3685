/*
 * Formula management contract: SaveFormula and DeleteFormula return BrokenRule sequences, next to
 * the formula list, Refresh, and a labor cost calculation check by formula Guid.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.Validation;

namespace LormeNix.Common.UI.UserControls.Formulas
{
    public interface IFormulaManager
    {
        IEnumerable<BrokenRule> SaveFormula(Formula formula);

        IEnumerable<BrokenRule> DeleteFormula(Formula formula);

        IEnumerable<Formula> Formulas { get; }

        DynamicPropertyManager DynamicPropertyManager { get; }

        void Refresh();

        bool IsFormulaInLaborCostCalculation(Guid formulaId);

    }
}
