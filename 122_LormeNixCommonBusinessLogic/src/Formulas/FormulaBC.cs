/*
 * Business logic for Formula root entities. A static helper builds a new child formula from an
 * existing one, and ExecuteCustomFunction answers three usage questions about a formula id through
 * FormulaDAC. Each custom function takes a single Guid, checked by ParameterVerifier before the
 * cast, and returns whatever the DAC gives back.
 */
using System;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.DataAccess.Formulas;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.Formulas
{
    /// <summary>
    /// This class will perform all formula-related business rules and database interactions
    /// </summary>
    public class FormulaBC : RootEntityBC<Formula>
    {
        #region CustomFunction
        /// <summary>
        /// CustomFunction
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// IsFormulaInUse.
            /// </summary>
            IsFormulaInUse,

            /// <summary>
            /// IsFormulaInLaborCostCalculation
            /// </summary>
            IsFormulaInLaborCostCalculation,

            /// <summary>
            /// Gets usage info.
            /// </summary>
            GetFormulaUsageInformation,
        }
        #endregion

        #region Properties
        /// <summary>
        /// Direct cast, so a DAC that is not a FormulaDAC throws InvalidCastException on use
        /// instead of giving null.
        /// </summary>
        private FormulaDAC MyDAC
        {
            get { return (FormulaDAC)this.DAC; }
        }
        #endregion

        #region Custom Functions
        /// <summary>
        /// Create a child formula based on the parent formula instance
        /// </summary>
        /// <param name="parentFormula"></param>
        /// <returns></returns>
        public static Formula CreateChildFormula(Formula parentFormula)
        {
            // Checked up front. A non-null parent whose Instruction is null still throws
            // NullReferenceException at the Clone call.
            if (parentFormula == null)
                throw new ArgumentNullException("parentFormula");

            // Id is not set here. ParentFormulaId points to the top of the chain: if A has no
            // parent, a child of A gets A.Id. A child B of A carries ParentFormulaId = A.Id, so a
            // child of B also gets A.Id, not B.Id. Instruction goes through Clone and is cast back
            // to Instruction; the other fields are assigned directly.
            return new Formula()
            {
                CategoryId = parentFormula.CategoryId,
                DeclaredDataType = parentFormula.DeclaredDataType,
                Description = parentFormula.Description,
                Instruction = (Instruction)parentFormula.Instruction.Clone(),
                Name = parentFormula.Name,
                ParentFormulaId = parentFormula.ParentFormulaId ?? parentFormula.Id,
                Precision = parentFormula.Precision,
                SubCategoryId = parentFormula.SubCategoryId,
                UnitTypeId = parentFormula.UnitTypeId
            };
        }

        #endregion Custom Functions

        /// <summary>
        /// This method is called to execute any customized operations.
        /// </summary>
        /// <param name="customFunction"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            object returnObject = null;

            // Rejects enums of another type before the cast on the next line.
            this.VerifyCustomFunction<CustomFunction>(customFunction);

            CustomFunction customerFunctionEnumValue = (CustomFunction)customFunction;

            switch (customerFunctionEnumValue)
            {
                case CustomFunction.IsFormulaInUse:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(customerFunctionEnumValue, parameters);
                    returnObject = MyDAC.IsFormulaInUse((Guid)parameters[0]);
                    break;
                case CustomFunction.IsFormulaInLaborCostCalculation:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(customerFunctionEnumValue, parameters);
                    returnObject = MyDAC.IsFormulaInLaborCostCalculation((Guid)parameters[0]);
                    break;
                case CustomFunction.GetFormulaUsageInformation:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(customerFunctionEnumValue, parameters);
                    returnObject = MyDAC.GetFormulaUsageInformation((Guid)parameters[0]);
                    break;
                // Reached only for values outside the three named members.
                default:
                    VerifyNotImplementedFunction((Enum)customFunction);
                    break;
            }

            return returnObject;
        }
    }
}
