/*
 * Validates output logical programs before they are written to the database, and answers a
 * name-uniqueness query made through the generic custom-function entry point. Inserts and updates
 * share one set of field rules: the name is required, must be unique and must fit within a length
 * limit, and the description must also fit within a limit. An update first runs the security
 * context's update check and then appends these field rules. Uniqueness checks, both in validation
 * and in the custom function, go through the program data access component.
 */
using System;
using System.Collections.Generic;

using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Data;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;

using LormeNix.Reporting.Resources;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.DataAccess.Output;

namespace LormeNix.Reporting.BusinessLogic.Output
{
    public class OutputLogicalProgramBC : RootEntityBC<OutputLogicalProgram>
    {
        /// <summary>
        /// Handed to the security context's update check as a set of field names, alongside the
        /// program name.
        /// </summary>
        private static readonly HashSet<string> _ignoreFields = new HashSet<string>()
        {
            "_isActive",
        };

        private const string OutputLogicalProgramNameNotUniqueDescriptionId = "OutputLogicalProgram_Name_NotUnique";
        private const string ProgramNameRequiredDescriptionId = "OutputLogicalProgram_Name_Required";
        private const string ProgramNameInvalidLengthDescriptionId = "OutputLogicalProgram_Name_OverMaxLength";
        private const string ProgramDescriptionInvalidLengthDescriptionId = "OutputLogicalProgram_Description_OverMaxLength";

        private const string NamePropertyName = "Name";
        private const string DescriptionPropertyName = "Description";

        /// <summary>
        /// An example of the name limit: a 50-character name passes, while a 51-character name adds
        /// the over-length rule.
        /// </summary>
        public const int NameMaxLength = 50;
        public const int DescriptionMaxLength = 200;

        #region Validation (IValidateableBC Members)

        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return ValidateForInsertOrUpdate(entity);
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // The update check's broken rules come first in the returned list, followed by any
            // field rules from the shared insert/update validation.
            List<BrokenRule> brokenRules = SecurityContext.Instance.ValidateUpdate(entity, (entity as OutputLogicalProgram)!.Name, _ignoreFields);
            brokenRules.AddRange(ValidateForInsertOrUpdate(entity));
            return brokenRules;
        }

        #endregion

        #region Custom Business Logic Functions

        public enum CustomFunction
        {
            IsNameUnique,
        }

        /// <summary>
        /// The function is checked against this class's enum before the cast, so a value from
        /// another enum type is not cast blindly.
        /// </summary>
        public override object? ExecuteCustomFunction(Enum customFunction, object?[]? parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters!);
        }

        private object? ExecuteCustomFunction(CustomFunction customFunction, object?[] parameters)
        {
            object? result = null;
            switch (customFunction)
            {
                case CustomFunction.IsNameUnique:
                    // Parameters are checked against the expected OutputLogicalProgram type before
                    // element 0 is cast.
                    VerifyParameters<OutputLogicalProgram>(customFunction, parameters);
                    result = IsNameUnique((OutputLogicalProgram?)parameters[0]);
                    break;

                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        #endregion


        #region Private Properties

        /// <summary>
        /// Narrows the base DAC to the logical-program data access type so that its name-uniqueness
        /// query can be called.
        /// </summary>
        private OutputLogicalProgramDAC MyDAC
        {
            get { return (OutputLogicalProgramDAC)DAC!; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A null program yields false rather than reaching the data access call. Otherwise the
        /// program's name and Id are passed together.
        /// </summary>
        private bool IsNameUnique(OutputLogicalProgram? logicalProgram)
        {
            return (logicalProgram != null) ? MyDAC.IsNameUnique(logicalProgram.Name, logicalProgram.Id) : false;
        }

        /// <summary>
        /// A blank or whitespace-only name produces only the required rule, and the uniqueness and
        /// length checks are skipped. A non-blank name can produce both a not-unique rule and an
        /// over-length rule. All rules are collected rather than stopping at the first failure.
        /// </summary>
        private List<BrokenRule> ValidateForInsertOrUpdate(BaseEntity entity)
        {
            OutputLogicalProgram program = (entity as OutputLogicalProgram)!;
            List<BrokenRule> brokenRules = new();
            string description = string.Empty;

            if (string.IsNullOrWhiteSpace(program.Name))
            {
                brokenRules.Add(new BrokenRule(program, NamePropertyName, ProgramNameRequiredDescriptionId));
            }
            else
            {
                if (!MyDAC.IsNameUnique(program.Name, program.Id))
                {
                    // The resource text is formatted with the offending name as its argument.
                    description = string.Format(ReportingResourceHelper.GetResourceString(OutputLogicalProgramNameNotUniqueDescriptionId), program.Name);

                    brokenRules.Add(new BrokenRule(program, NamePropertyName, description));
                }

                if (program!.Name.Length > NameMaxLength)
                {
                    description = string.Format(ReportingResourceHelper.GetResourceString(ProgramNameInvalidLengthDescriptionId), NameMaxLength);
                    brokenRules.Add(new BrokenRule(program, NamePropertyName, description));
                }
            }

            // A null or empty description is accepted. Only a description longer than 200
            // characters adds a rule, keyed to the Description property.
            if (!string.IsNullOrEmpty(program.Description) && (program.Description.Length > DescriptionMaxLength))
            {
                description = string.Format(ReportingResourceHelper.GetResourceString(ProgramDescriptionInvalidLengthDescriptionId), DescriptionMaxLength);
                brokenRules.Add(new BrokenRule(program, DescriptionPropertyName, description));
            }

            return brokenRules;
        }

        #endregion
    }
}
