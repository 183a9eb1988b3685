/*
 * Exposes report group relationship reads and writes as a non-entity business class. A
 * ReportGroupRelationshipDAC bound to the data context performs every operation, and
 * ExecuteNonEntityBCMethod picks one by CustomFunction value. Both the constructor and the
 * DataContext setter rebuild the DAC, so calls follow the latest context set through that
 * property.
 */
namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
    using System;

    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using CM = LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;

    [NonEntityBC]
    public class ReportGroupRelationshipBC : BaseNonEntityBC
    {
        #region Constructors

        public ReportGroupRelationshipBC()
        {
            // Creates the DAC at once so that ExecuteNonEntityBCMethod works before any context is
            // assigned. It uses whatever DataContext the base returns at construction.
            ResetDAC();
        }

        private void ResetDAC()
        {
            // Replaces the field with a new DAC bound to the current context, and the previous
            // instance is dropped.
            this._dac = new CM.ReportGroupRelationshipDAC(DataContext);
        }

        #region ReportGroupRelationshipBC Interface

        /// <summary>
        /// Set data context (connection string)
        /// </summary>
        public override IDataContext DataContext
        {
            // Only the setter is overridden. After the base stores the value, ResetDAC binds a
            // fresh DAC to it.
            set
            {
                base.DataContext = value;
                ResetDAC();
            }
        }

        private CM.ReportGroupRelationshipDAC _dac;

        ///<summary>
        ///  Enum that picks a function to execute.
        ///</summary>
        public enum CustomFunction
        {
            /// <summary>
            /// The explicit numbers keep each member's value fixed even if members are reordered.
            /// </summary>
            GetAll = 0,
            Update = 1,
            Insert = 2,
            Delete = 3
        }

        /// <summary>
        /// Executes other non Entity BC methods.
        /// </summary>
        /// <param name="customFunction">Custom function.</param>
        /// <param name="parameters">Parameters for the custom functions.</param>
        /// <returns>Result of the custom Execution</returns>
        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // Rejects enums of other types before the cast on the next line.
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            CustomFunction function = (CustomFunction)customFunction;

            object returnValue = null;

            switch (function)
            {
                case CustomFunction.Insert:
                    // Insert, Update and Delete each expect one ReportGroupRelationship argument.
                    // GetAll takes none and skips verification.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, ReportGroupRelationship>(function, parameters);
                    // Insert and Delete discard any DAC result, so the method returns null for
                    // both.
                    _dac.Insert(((ReportGroupRelationship)parameters[0]));
                    break;
                case CustomFunction.GetAll:
                    returnValue = _dac.GetAll();
                    break;
                case CustomFunction.Update:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, ReportGroupRelationship>(function, parameters);
                    // Update is the only write whose DAC result is passed back to the caller.
                    returnValue = _dac.Update(((ReportGroupRelationship)parameters[0]));
                    break;
                case CustomFunction.Delete:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, ReportGroupRelationship>(function, parameters);
                    _dac.Delete(((ReportGroupRelationship)parameters[0]));
                    break;
                default:
                    // Reached only by values outside the four named members, such as an
                    // out-of-range integer cast to CustomFunction.
                    ParameterVerifier.VerifyNotImplementedFunction<CustomFunction>(function, this);
                    break;
            }

            return returnValue;
        }

        #endregion
        #endregion
    }
}
