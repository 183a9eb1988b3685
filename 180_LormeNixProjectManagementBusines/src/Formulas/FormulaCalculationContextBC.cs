/*
 * Returns a formula calculation context for an id and a business object type. A caller selects it
 * through the CustomFunction enum passed to ExecuteNonEntityBCMethod, which checks the arguments
 * and forwards them to a data access object. That DAC is built in the constructor and rebuilt on
 * every DataContext assignment, so queries use the most recently assigned context.
 */
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Formulas;
using LormeNix.ProjectManagement.BusinessEntities.Resources;
using LormeNix.ProjectManagement.DataAccess.Formulas;

namespace LormeNix.ProjectManagement.BusinessLogic.Formulas
{
    [NonEntityBC()]
    public class FormulaCalculationContextBC : BaseNonEntityBC
    {
        public enum CustomFunction
        {
            GetCalculationContext = 0
        }

        /// <summary>
        /// Replaced by ResetDAC, so it is tied to whichever DataContext was current at construction
        /// or at the last assignment.
        /// </summary>
        private FormulaCalculationContextDAC _dac;

        public FormulaCalculationContextBC()
        {
            ResetDAC();
        }
        public override IDataContext DataContext
        {
            set
            {
                base.DataContext = value;
                // Must run after the base setter, because ResetDAC reads DataContext; in the
                // reverse order the DAC would keep the previous context.
                ResetDAC();
            }
        }

        private void ResetDAC()
        {
            _dac = new FormulaCalculationContextDAC(DataContext);
        }

        public override object ExecuteNonEntityBCMethod(System.Enum customFunction, params object[] parameters)
        {
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);

            object result = null;
            CustomFunction customFunctionEnum = (CustomFunction)customFunction;

            switch (customFunctionEnum)
            {
                case CustomFunction.GetCalculationContext:
                    // Checks that exactly a long and then a BusinessObjectType were passed, so the
                    // casts on the next line match the argument order.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, long, BusinessObjectType>(customFunctionEnum, parameters);
                    result = _dac.GetCalculationContext((long)parameters[0], (BusinessObjectType)parameters[1]);
                    break;
                default:
                    // Reached for any enum value other than GetCalculationContext; result stays
                    // null unless the verifier throws.
                    ParameterVerifier.VerifyNotImplementedFunction<CustomFunction>(customFunctionEnum, this);
                    break;
            }
            return result;
        }
    }
}
