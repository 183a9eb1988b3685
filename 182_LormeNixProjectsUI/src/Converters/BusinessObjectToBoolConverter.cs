using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Projects.UI.Shell.TreeView;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Converters for checkboxes, ie.  JobManagementTreeView CheckBox IsChecked property.
	/// </summary>
	public class BusinessObjectToBoolConverter : IMultiValueConverter
	{
		/// <summary>
		/// Returns the valid state of a checkbox based on the values in an array.
		/// The array should contain the object associated with the check box and the data being bound to the checkbox, 
		/// in the correct order, and that the array does not contain null value(s).
		/// </summary>
		private bool CheckValues(object[] values)
		{
			foreach (var value in values)
			{
				if (value == null || value == DependencyProperty.UnsetValue)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The Convert method takes an array of items where the items are the business object and a collection of businees objects.  The value that should  
		/// be returned is the boolean used to check the checkbox.<para />
		/// 1. Do checkValue to make sure values exist.<para />
		/// 2. Do traditional check (if business object equals collection element).<para />
		/// 3. If not the same business object, then check the business object type, insuring the collection CheckState for that business object should be Checked or Unchecked.<para />
		/// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any null or unset value in the array gives an unchecked box.
            if (CheckValues(values))
            {
                var item = values[0] as BaseEntity;
                // The second value is cast directly, so a non-list there throws.
                var components = (IList<BaseEntity>)values[1];
                // An optional third list is used for the indeterminate check; with only two values
                // the main list serves both roles.
                var componentsIndeterminate = (values.Length == 3) ? (IList<BaseEntity>)values[2] : components;

                // Direct membership wins: an entity in the list is checked whatever its type.
                if (item != null && components != null && components.Contains(item))
                {
                    return true;
                }

                else if (item is IndividualItem || item is ComponentItem || item is AggregateItem || item is TransactionService)
                {
                    // These item and service types are leaves, so when absent from the list they
                    // are simply unchecked and never derived from children.
                    return false;
                }

                else
                {
                    // Container entities get their state from the helper, which may be something
                    // other than plain true or false.
                    return ProjectTreeHelper.VerifyCheckState(item, componentsIndeterminate);
                }
            }
            return false;
        }

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
