/*
 * Non-entity controller for database maintenance tasks, chosen by a CustomFunction value. Each
 * call checks that the enum is this class's CustomFunction type and checks the parameters for the
 * chosen case. It then forwards to a DbAdminUtilitiesDAC bound to the current data context. That
 * DAC is created in the constructor and rebuilt whenever DataContext is set, so it follows the
 * context most recently assigned.
 */
using System; using LormeNix.Foundation.Core;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities.DateTimeExtensions;
using LormeNix.Foundation.Utilities.Runtime;

namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// This is a non-entity class which are used for the DB admin utility tool.
    /// </summary>
    [NonEntityBC]
    internal sealed class DbAdminUtilitiesBC : BaseNonEntityBC
    {
        public enum CustomFunction
        {
            CheckRoleMembership,
            ShrinkDatabaseLogFile,
            RebuildIndexes
        }

        /// <summary>
        /// Built from DataContext by ResetDAC; before any assignment that is the base class's
        /// DataContextBuilder.DefaultContext.
        /// </summary>
        private DbAdminUtilitiesDAC _dac;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DbAdminUtilitiesBC()
        {
            ResetDAC();
        }

        /// <summary>
        /// Set and get the data context
        /// </summary>
        public override IDataContext DataContext
        {
            set
            {
                // The base setter runs first. It rejects null before the DAC is rebuilt, and
                // ResetDAC then reads the new context back through the property.
                base.DataContext = value;
                ResetDAC();
            }
        }

        /// <summary>
        /// Executes the functionality.
        /// </summary>
        /// <param name="customFunction"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            CustomFunction requestName = (CustomFunction)customFunction;
            object result = null;
            switch (requestName)
            {
                case CustomFunction.CheckRoleMembership:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, DbRoleCheckSettings>(requestName, parameters);
                    // The single argument, once checked, is cast to DbRoleCheckSettings, and the
                    // DAC's answer becomes the return value.
                    result = _dac.CheckDatabaseRoleMembership((DbRoleCheckSettings)parameters[0]);
                    break;
                case CustomFunction.ShrinkDatabaseLogFile:
                    ParameterVerifier.VerifyNoParameters(requestName, parameters);
                    result = _dac.ShrinkDatabaseLogFile();
                    break;
                case CustomFunction.RebuildIndexes:
                    ParameterVerifier.VerifyNoParameters(requestName, parameters);
                    // RebuildIndexes yields nothing, so result stays null for this case.
                    _dac.RebuildIndexes();
                    break;
                default:
                    // Any other value is handed to the verifier together with this controller, and
                    // result stays null.
                    ParameterVerifier.VerifyNotImplementedFunction(requestName, this);
                    break;
            }
            
            return result;
        }

        private void ResetDAC()
        {
            _dac = new DbAdminUtilitiesDAC(this.DataContext);
        }
    }
}
