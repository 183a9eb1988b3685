/*
 * Loads numeric constants and variables, formulas and matrices once, when constructed, through
 * managers obtained from the ManagerBCMapper singleton, and exposes them for labor cost
 * calculation. Each loader filters to numeric types and turns its result into an array, so the
 * item sets stay fixed for the provider's lifetime and enumerating them again doesn't query the
 * managers. Constants and Variables split the loaded values by ObjectType on every access.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.Calculations;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    public partial class LaborCostCalculationFactorProvider : ILaborCostCalculationFactorProvider
    {
        private readonly IEnumerable<Constant> _values;
        private readonly IEnumerable<Formula> _formulas;
        private readonly IEnumerable<Matrix> _matrices;

        public IEnumerable<Constant> Values => _values;

        /// <summary>
        /// A value whose ObjectType is neither Constant nor Variable is returned by Values but by
        /// neither of these two properties.
        /// </summary>
        public IEnumerable<Constant> Constants => _values.Where(c => c.ObjectType == ObjectType.Constant);

        public IEnumerable<Constant> Variables => _values.Where(c => c.ObjectType == ObjectType.Variable);

        public IEnumerable<Formula> Formulas => _formulas;
        
        public IEnumerable<Matrix> Matrices => _matrices;

        public LaborCostCalculationFactorProvider()
        {
            _values = GetValues();
            _formulas = GetFormulas();
            _matrices = GetMatrices();
        }

        private IEnumerable<Constant> GetValues()
        {
            var numericDataTypes = GetConstantDataTypes();
            var managerBC = ManagerBCMapper.Instance.GetManagerBC<ConstantManagerBC, Constant>();
            var constants = managerBC.GetAllItems().Cast<Constant>();
            // Keeps only items whose DataType is in the set GetConstantDataTypes returns; Cast
            // throws if the manager yields an item that isn't a Constant.
            var numericConstant = constants.Where(c => numericDataTypes.Contains(c.DataType));
            return numericConstant.ToArray();
        }

        private IEnumerable<Formula> GetFormulas()
        {
            var formulaManager = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>();
            var formulas = formulaManager.GetAllItems().Cast<Formula>();
            // Formulas are filtered by their declared data type, while matrices below are filtered
            // by result type.
            var result = formulas.Where(f => f.DeclaredDataType == DataType.Numeric);
            return result.ToArray();
        }

        private IEnumerable<Matrix> GetMatrices()
        {
            var matrixManager = ManagerBCMapper.Instance.GetManagerBC<MatrixManagerBC, Matrix>();
            var matrices = matrixManager.GetAllItems().Cast<Matrix>();
            var result = matrices.Where(m => m.ResultType == DataType.Numeric);
            return result.ToArray();
        }
    }
}
