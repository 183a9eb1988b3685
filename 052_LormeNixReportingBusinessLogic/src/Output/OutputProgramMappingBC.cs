/*
 * Serves output program mappings: the generic custom-function entry point forwards to typed
 * lookups in the mapping data access component, by owner or for the best program path. A static
 * validator checks that a mapping's physical program file exists on disk. It also checks whether
 * an empty physical program is allowed, which the caller decides through a flag.
 */
using System;
using System.Collections.Generic;
using System.IO;

using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Data;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;

using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Reporting.DataAccess.Output;

namespace LormeNix.Reporting.BusinessLogic.Output
{
    public class OutputProgramMappingBC : RootEntityBC<OutputProgramMapping>
    {
        #region Custom Business Logic Functions

        public enum CustomFunction
        {
            GetByOwnerId,
            GetBestProgramPath
        }

        #endregion

        #region Private properties

        private OutputProgramMappingDAC MyDAC
        {
            get { return (OutputProgramMappingDAC)DAC!; }
        }

        #endregion

        #region Custom Business Logic Functions

        /// <summary>
        /// Verifies that the enum belongs to this class, then forwards to the typed overload, which
        /// is also public for direct callers.
        /// </summary>
        public override object? ExecuteCustomFunction(Enum customFunction, object?[]? parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters!);
        }

        public object? ExecuteCustomFunction(CustomFunction customFunction, object?[]? parameters)
        {
            object? result = null;
            switch (customFunction)
            {
                case CustomFunction.GetByOwnerId:
                    // Both owner arguments are checked as nullable Guids, so either may be null
                    // when passed to the data access lookup.
                    VerifyParameters<Guid?, Guid?>(customFunction, parameters!);
                    result = MyDAC.GetByOwnerId((Guid?)parameters![0], (Guid?)parameters[1]);
                    break;

                case CustomFunction.GetBestProgramPath:
                    // The first argument must be a non-null Guid. The second and third arguments
                    // may be null.
                    VerifyParameters<Guid, Guid?, Guid?>(customFunction, parameters!);
                    result = MyDAC.GetBestProgramPath((Guid)parameters![0], (Guid?)parameters[1], (Guid?)parameters![2]);
                    break;

                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        #endregion

        #region Public and Static API

        /// <summary>
        /// Validation for program mapping
        /// </summary>
        /// <param name="entity">The program mapping to validate</param>
        /// <param name="blankMappingValid">is a blank mapping valid.... it's valid for reports that are scheme-able</param>
        /// <returns>list of broken rules</returns>
        public static List<BrokenRule> ValidateProgramMapping(OutputProgramMapping entity, bool blankMappingValid)
        {
            List<BrokenRule> brokenRules = new();
            // A non-empty physical program is resolved against the program folder by PathHelper
            // and then checked for existence as a file. An empty one is judged only by the flag.
            if (!string.IsNullOrEmpty(entity.PhysicalProgram))
            {
                FileInfo checkFile = new(PathHelper.ResolveProgramFolderRelativePath(entity.PhysicalProgram));
                if (!checkFile.Exists)
                {
                    brokenRules.Add(new BrokenRule(entity, "PhysicalProgram", ReportingResourceHelper.GetResourceString("OutputLogicalProgramMapping_Blank")));
                }
            }
            else
            {
                // With blankMappingValid true, an empty physical program yields an empty rule
                // list.
                if (!blankMappingValid)
                {
                    brokenRules.Add(new BrokenRule(entity, "PhysicalProgram", ReportingResourceHelper.GetResourceString("OutputLogicalProgramMapping_NotExists")));
                }
            }

            return brokenRules;
        }

        #endregion
    }
}
