/*
 * Copies the entered name into the edited user-defined field, then asks UserDefinedFieldBC for
 * conflicting fields; an empty result list passes. A missing view model, field or business
 * component fails.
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
	public class FieldNameUniqueRule:RuleBase
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
			var itemToValidate = Context.DataSource as UserDefinedFieldsViewModel;
			if (itemToValidate != null)
			{
				var udf = itemToValidate.EditUserDefinedField.UserDefinedField;
				if (udf != null)
				{
					string fieldName = value as string;
					// The field's FieldName is overwritten before the check runs, so it keeps the
					// new text even when validation fails.
					udf.FieldName = fieldName;
					var userdefinedFieldBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext,
					                                                 typeof (UserDefinedField).Name) as
					                         UserDefinedFieldBC;

					// The business component is looked up by the entity type's name; if that
					// lookup does not yield a UserDefinedFieldBC, the rule fails.
					if (userdefinedFieldBC != null &&
					    userdefinedFieldBC.CheckForUniquenessOfUserDefinedFieldName(udf).Count == 0)
					{
						return ValidationResult.ValidResult;
					}
				}
			}
			return new ValidationResult(false, Message);
		}
	}
}
