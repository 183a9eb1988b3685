/*
 * Gives model images one custom query, by model id and usage, which ModelDataBC calls when loading
 * images. The Enum overload first checks that the value belongs to this class's CustomFunction.
 * The typed overload then verifies a Guid and an ImageUsages argument and passes them to
 * ModelImageDataDAC.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.DataAccess;
using LormeNix.Foundation.Exceptions;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic
{
    public class ModelImageDataBC : RootEntityBC<ModelImageData>
    {
        public enum CustomFunction
        {
            GetModelImageDataByModelIdAndUsage,
            DeleteModelImageDataWithModelId
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// The params array lets callers pass arguments directly, as ModelDataBC does with the id
        /// and usage.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, params object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.GetModelImageDataByModelIdAndUsage:
                    VerifyParameters<Guid, ImageUsages>(customFunction, parameters);
                    result = GetModelImageDataByModelIdAndUsage((Guid)parameters[0], (ImageUsages)parameters[1]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns null instead of throwing when the configured DAC is not a ModelImageDataDAC.
        /// </summary>
        private IEnumerable<ModelImageData> GetModelImageDataByModelIdAndUsage(Guid modelId, ImageUsages usage)
        {
            IEnumerable<ModelImageData> result = null;

            ModelImageDataDAC dac = this.DAC as ModelImageDataDAC;

            if (dac != null)
            {
                result = dac.GetModelImageDataByModelIdAndUsage(modelId, usage);
            }

            return result;
        }
    }
}
