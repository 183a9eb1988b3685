/*
 * Decides whether a field on a group overview is shown by mapping the group's type, and a field
 * name passed as the converter parameter, to a boolean. The value must be a GroupType. A missing
 * type, a null parameter or an unknown field name each yield false, so the field stays hidden.
 * Field names are matched by exact, case-sensitive comparison, and each name is tied to the group
 * types that carry that field.
 */
using System;
using System.Globalization;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Projects.UI.Converters
{
	public class GroupOverviewUCFieldsVisibilityConverter : OneWayToTargetValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Get grouptype from datacontext
			// Evaluate the type is ok for the control property
			GroupType? typeValue = value as GroupType?;
			if (typeValue == null)
			{
				return false;
			}

			if (parameter == null)
			{
				return false;
			}

			string parameterValue = parameter.ToString();
			// ScheduledDate is the one field shared by two types: it shows for both Delivery and
			// StructureDeliveryGroup groups, while each later name belongs to a single type.
			if (parameterValue == "ScheduledDate")
			{
				return (typeValue == GroupType.Delivery || typeValue == GroupType.StructureDeliveryGroup);
			}
			else if (parameterValue == "DeliveredDate")
			{
				return typeValue == GroupType.Delivery;
			}
			else if (parameterValue == "Address")
			{
				return typeValue == GroupType.Delivery;
			}
			else if (parameterValue == "CompletedDate")
			{
				return typeValue == GroupType.StructureDeliveryGroup;
			}
			else if (parameterValue == "WorkStation")
			{
				return typeValue == GroupType.StructureDeliveryGroup;
			}
			else if (parameterValue == "LaborCostScheme")
			{
				return typeValue == GroupType.StructureDeliveryGroup;
			}
			else if (parameterValue == "CuttingSortFile")
			{
				return typeValue == GroupType.StructureDeliveryGroup;
			}
			else if (parameterValue == "Description")
			{
				return typeValue == GroupType.Production;
			}
			else if (parameterValue == "CreatedDate")
			{
				return typeValue == GroupType.Invoice;
			}
			else if (parameterValue == "InvoiceTotal")
			{
				return typeValue == GroupType.Invoice;
			}
			else if (parameterValue == "InvoiceSentDate")
			{
				return typeValue == GroupType.Invoice;
			}
			else if (parameterValue == "PaymentTerm")
			{
				return typeValue == GroupType.Invoice;
			}
			else if (parameterValue == "InvoicePaidDate")
			{
				return typeValue == GroupType.Invoice;
			}
			else if (parameterValue == "InvoicedItemsNumber")
			{
				return typeValue == GroupType.Invoice;
			}
			else if (parameterValue == "Supplier")
			{
				return typeValue == GroupType.SupplierGroup;
			}
			else
			{
				// Any name not listed above, including one with different casing such as
				// "scheduleddate", hides the field instead of failing.
				return false;
			}
		}
	}
}
