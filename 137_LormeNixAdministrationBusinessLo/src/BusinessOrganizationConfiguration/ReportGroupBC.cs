/*
 * Manages report groups as root entities and offers one extra query through the custom-function
 * mechanism, reaching the inherited DAC as a ReportGroupDAC.
 */
namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
    using System;

    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.DAC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
    using LormeNix.Foundation.Core;

    /// <summary>
    /// Business Class for ReportGroup.
    /// </summary>
    public class ReportGroupBC : RootEntityBC<ReportGroup>
    {
        #region Methods

        /// <summary>
        /// Builds an unsaved report group with an empty name and header and no group composition or
        /// organizing rule, so those two text fields start as empty strings rather than null.
        /// </summary>
        public static ReportGroup CreateNewReportGroup()
        {
            return new ReportGroup
            {
                Name = String.Empty,
                Header = String.Empty,
                GroupCompositionId = null,
                OrganizingRuleId = null
            };
        }
    
        /// <summary>
        /// Executes custom function.
        /// </summary>
        /// <param name="customFunction">Custom function.</param>
        /// <param name="parameters">Parameters</param>
        /// <returns>Result of the custom Execution</returns>
        public override Object ExecuteCustomFunction(Enum customFunction, Object[] parameters)
        {
            // Checks that the enum belongs to this class's CustomFunction before the unboxing
            // cast, which would otherwise throw.
            VerifyCustomFunction<CustomFunction>(customFunction);

            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }
        
        public Object ExecuteCustomFunction(CustomFunction customFunction, Object[] parameters)
        {
            switch (customFunction)
            {
                case CustomFunction.GetReportGroupNames:
                    // Returns the DAC result directly, so this case never reaches the
                    // not-implemented check below.
                    return this.MyDAC.GetReportGroupNames();
            }

            // Only values without a case reach this check. If it returns instead of throwing, the
            // caller gets null.
            this.VerifyNotImplementedFunction(customFunction);

            return null;
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Gets the non Static MyDAC that are available in the object.
        /// </summary>
        private ReportGroupDAC MyDAC
        {
            get
            {
                // The cast throws unless the base class supplied a ReportGroupDAC.
                return (ReportGroupDAC)this.DAC;
            }
        }
        #endregion Custom Methods

        #region Nested type: CustomFunction

        public enum CustomFunction
        {
            GetReportGroupNames
        }

        #endregion
    }
}
