/*
 * Non-entity business logic that reads, saves and deletes DynamicPropertyResult records by owner
 * id through DynamicPropertyResultDAC. ExecuteNonEntityBCMethod checks the enum type, then checks
 * each function's parameter types before casting them. Only GetResultsByOwnerId returns a value;
 * SaveResults and DeleteResultsByOwnerId return null. The DAC is rebuilt from DataContext in the
 * constructor and on every assignment of DataContext.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.DataAccess.Formulas;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.Formulas
{
    [NonEntityBC]
    public class DynamicPropertyResultBC : BaseNonEntityBC
    {
        /// <summary>
        /// Replaced, not modified, by ResetDAC, so it holds whatever context DataContext had when
        /// it was last built.
        /// </summary>
        DynamicPropertyResultDAC _dac;

        #region CustomFunction
        public enum CustomFunction
        {
            GetResultsByOwnerId,
            SaveResults,
            DeleteResultsByOwnerId,
        }

        #endregion

        #region Constructurs

        /// <summary>
        /// Constructor
        /// </summary>
        public DynamicPropertyResultBC()
        {
            ResetDAC();
        }

        /// <summary>
        /// Reset the DAC
        /// </summary>
        void ResetDAC()
        {
            _dac = new DynamicPropertyResultDAC(this.DataContext);
        }

        #endregion //Construct.

        #region Instance

        public override IDataContext DataContext
        {
            get
            {
                return base.DataContext;
            }
            set
            {
                // The base is assigned first so that ResetDAC builds the DAC on the new context.
                base.DataContext = value;
                ResetDAC();
            }
        }

        /// <summary>
        /// Non entity BC specific methods.
        /// </summary>
        /// <param name="customFunction"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // Rejects any enum that is not this class's CustomFunction before the cast below.
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);

            CustomFunction customerFunctionEnumValue = (CustomFunction)customFunction;
            object returnObject = null;

            switch (customerFunctionEnumValue)
            {
                case CustomFunction.GetResultsByOwnerId:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(customerFunctionEnumValue, parameters);
                    returnObject = _dac.GetResultsByOwnerId((Guid)parameters[0]);
                    break;
                // Expects one IEnumerable<DynamicPropertyResult>. Nothing is assigned to
                // returnObject, so the caller gets null.
                case CustomFunction.SaveResults:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, IEnumerable<DynamicPropertyResult>>(customerFunctionEnumValue, parameters);
                    _dac.SaveResults((IEnumerable<DynamicPropertyResult>)parameters[0]);
                    break;
                case CustomFunction.DeleteResultsByOwnerId:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(customerFunctionEnumValue, parameters);
                    _dac.DeleteResultsByOwnerId((Guid)parameters[0]);
                    break;
                default:
                    // Values outside the three named members go to VerifyNotImplementedFunction
                    // together with this instance.
                    ParameterVerifier.VerifyNotImplementedFunction(customerFunctionEnumValue, this);
                    break;
            }

            return returnObject;
        }
        #endregion
    }
}
