/*
 * Routes three model-path operations, two lookups and one update, from the generic custom-function
 * entry point to ModelDAC. Each case verifies the parameter type before casting parameters[0], so
 * the casts only ever run on checked input. Unknown values go to VerifyNotImplementedFunction.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.DataAccess;
using LormeNix.Common.DataAccess.Resource;
using LormeNix.Foundation.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic
{
    public class ModelBC : FileStorageBC<Model>
    {
        public enum CustomFunction
        {
            GetModelPathByModelId,
            GetModelPathByOwnerId,
            UpdateModelPath
        }

        /// <summary>
        /// Typed view of the inherited DAC; the cast throws if the configured DAC is not a
        /// ModelDAC.
        /// </summary>
        private ModelDAC MyDAC { get { return (ModelDAC)this.DAC; } }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);

            object result = null;
            switch ((CustomFunction)customFunction)
            {
                case CustomFunction.GetModelPathByModelId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = this.MyDAC.GetModelPathByModelId((Guid)parameters[0]);
                    break;
                case CustomFunction.GetModelPathByOwnerId:
                    VerifyParameters<long>(customFunction, parameters);
                    result = this.MyDAC.GetModelPathByOwnerId((long)parameters[0]);
                    break;
                case CustomFunction.UpdateModelPath:
                    VerifyParameters<Model>(customFunction, parameters);
                    // The update returns nothing, so this case leaves result null for the caller.
                    this.MyDAC.UpdateModelPath((Model)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }
    }
}
