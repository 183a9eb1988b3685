/*
 * Adds one lookup for file entities on top of the generic root-entity behaviour: finding a file Id
 * from an owner Guid. The Enum overload checks that the value belongs to this class's
 * CustomFunction before the typed overload dispatches it to FileDAC.
 */
using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.DataAccess;
using LormeNix.Foundation.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic
{
    public class FileBC : RootEntityBC<FileEntity>
    {
        public enum CustomFunction
        {
            GetFileIdByOwnerId
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.GetFileIdByOwnerId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    // parameters[0] has been verified as a Guid, so the cast is checked; the DAC
                    // result is returned unchanged as object.
                    result = ((FileDAC)DAC).GetFileIdByOwnerId((Guid)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }
    }
}
