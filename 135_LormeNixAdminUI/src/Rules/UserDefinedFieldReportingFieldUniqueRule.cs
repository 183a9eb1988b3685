/*
 * Checks that the reporting field typed for the user defined field under edit is unique. The value
 * is written into the field, and the user defined field business component is asked for conflicts.
 * That component is looked up by entity type name in the default data context.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.FacilityConfig.Values;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessLogic.UserDefinedFields;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Admin.UI.Rules
{
    public class UserDefinedFieldReportingFieldUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            UserDefinedFieldsViewModel vm = Context.DataSource as UserDefinedFieldsViewModel;

            if (vm != null)
            {
                UserDefinedField field = vm.EditUserDefinedField.UserDefinedField;
                if (field != null)
                {
                    string reportingFieldInput = value as string;
                    // The component reads the reporting field from the entity, so this assignment
                    // must come before the check.
                    field.ReportingField = reportingFieldInput;
                    UserDefinedFieldBC bc = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(UserDefinedField).Name) as UserDefinedFieldBC;
                    if (bc != null)
                    {
                        // Only an empty conflict list passes. A missing view model, field or
                        // component falls through to the invalid result.
                        if (bc.CheckForUniquenessofUserDefinedFieldReportingField(field).Count == 0)
                        {
                            return ValidationResult.ValidResult;
                        }
                    }
                }
            }
            return new ValidationResult(false, Message);
        }
    }
}
