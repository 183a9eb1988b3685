/*
 * Supplies the constants, formulas, values, variables and matrices used in labor cost
 * calculations; Values and Variables share the Constant type with Constants, so only the property
 * tells them apart.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.Formulas;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    public interface ILaborCostCalculationFactorProvider
    {
        IEnumerable<Constant> Constants { get; }
        IEnumerable<Formula> Formulas { get; }
        IEnumerable<Constant> Values { get; }
        IEnumerable<Constant> Variables { get; }
        IEnumerable<Matrix> Matrices { get; }
    }
}
