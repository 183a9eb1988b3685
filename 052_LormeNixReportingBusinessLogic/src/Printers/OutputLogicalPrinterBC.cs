/*
 * Validates output logical printer entities before they are saved, and exposes a name-uniqueness
 * check as a custom function. Inserts run only the shared rule set. Updates first take the broken
 * rules from SecurityContext.ValidateUpdate, which is given the printer name and the static ignore
 * set, and then append the shared rules. The shared rules and the IsNameUnique custom function
 * both ask the data access class whether a name is unique, passing the entity's name and Id.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.DataAccess.Printers;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.BusinessLogic.Printers
{
    public class OutputLogicalPrinterBC : RootEntityBC<OutputLogicalPrinter>
    {
        #region Constants
        private const string OutputLogicalPrinterNameNotUniqueDescriptionId = "OutputLogicalPrinter_Name_NotUnique";
        private const string PrinterNameRequiredDescriptionId = "OutputLogicalPrinter_Name_RequiredField";
        private const string PrinterNameInvalidLengthDescriptionId = "OutputLogicalPrinter_Name_OverMaxLength";
        private const string PrinterDescriptionInvalidLengthDescriptionId = "OutputLogicalPrinter_Description_OverMaxLength";

        private const string NamePropertyName = "Name";
        private const string DescriptionPropertyName = "Description";

        public const int NameMaxLength = 50;
        public const int DescriptionMaxLength = 200;
        #endregion Constants

        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return ValidateForInsertOrUpdate(entity);
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // The entity must be an OutputLogicalPrinter; otherwise the as-cast yields null and
            // reading Name throws.
            List<BrokenRule> brokenRules = SecurityContext.Instance.ValidateUpdate(entity, (entity as OutputLogicalPrinter).Name, _ignoreFields);
            brokenRules.AddRange(ValidateForInsertOrUpdate(entity));
            return brokenRules;
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            // Once VerifyCustomFunction accepts the value as a CustomFunction, it is unboxed and
            // passed to the private typed overload.
            return ExecuteCustomFunction((CustomFunction)(object)customFunction, parameters);
        }

        private OutputLogicalPrinterDAC MyDAC => (OutputLogicalPrinterDAC)DAC;

        /// <summary>
        /// A single shared read-only set with one field name, passed to ValidateUpdate on every
        /// update.
        /// </summary>
        private static readonly HashSet<string> _ignoreFields = new HashSet<string>
        {
            "_isActive"
        };

        public enum CustomFunction
        {
            IsNameUnique
        }

        /// <summary>
        /// Any value other than IsNameUnique goes to VerifyNotImplementedFunction, and the result
        /// stays null.
        /// </summary>
        private object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            if (customFunction == CustomFunction.IsNameUnique)
            {
                // Requires parameters[0] to be an OutputLogicalPrinter before it is cast.
                VerifyParameters<OutputLogicalPrinter>(customFunction, parameters);
                result = IsNameUnique((OutputLogicalPrinter)parameters[0]);
            }
            else
            {
                VerifyNotImplementedFunction(customFunction);
            }
            return result;
        }

        private bool IsNameUnique(OutputLogicalPrinter logicalPrinter)
        {
            // A null printer returns false without querying the data access class.
            return logicalPrinter != null && MyDAC.IsNameUnique(logicalPrinter.Name, logicalPrinter.Id);
        }

        private List<BrokenRule> ValidateForInsertOrUpdate(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            OutputLogicalPrinter printerEntity = entity as OutputLogicalPrinter;
            string errorMessage = string.Empty;

            // Empty or whitespace-only names count as missing and skip the uniqueness and length
            // checks, so such a name yields exactly one Name rule.
            if (string.IsNullOrWhiteSpace(printerEntity.Name))
            {
                brokenRules.Add(new BrokenRule(printerEntity, NamePropertyName, PrinterNameRequiredDescriptionId));
            }
            else
            {
                // Uniqueness and length are checked independently, so a duplicate name of 60
                // characters gets two Name rules. Uniqueness is checked first.
                if (!MyDAC.IsNameUnique(printerEntity.Name, printerEntity.Id))
                {
                    // The resource text is used as a format string with the offending name as its
                    // argument.
                    errorMessage = string.Format(ReportingResourceHelper.GetResourceString(OutputLogicalPrinterNameNotUniqueDescriptionId), printerEntity.Name);
                    brokenRules.Add(new BrokenRule(printerEntity, NamePropertyName, errorMessage));
                }

                // A name of 50 characters passes and one of 51 fails.
                if (printerEntity.Name.Length > NameMaxLength)
                {
                    errorMessage = string.Format(ReportingResourceHelper.GetResourceString(PrinterNameInvalidLengthDescriptionId), NameMaxLength);
                    brokenRules.Add(new BrokenRule(printerEntity, NamePropertyName, errorMessage));
                }
            }

            // A null description is allowed; a description of 201 characters fails.
            if (printerEntity.Description != null && printerEntity.Description.Length > DescriptionMaxLength)
            {
                errorMessage = string.Format(ReportingResourceHelper.GetResourceString(PrinterDescriptionInvalidLengthDescriptionId), DescriptionMaxLength);
                brokenRules.Add(new BrokenRule(printerEntity, DescriptionPropertyName, errorMessage));
            }
            return brokenRules;
        }
    }
}
