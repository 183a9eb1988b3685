/*
 * Converts a user Guid bound in XAML into one employee field, chosen by the converter parameter.
 * The employee is looked up through the employee manager on each conversion. The converter is
 * one-way, since ConvertBack returns null.
 */
using LormeNix.Admin.UI.Security;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Admin.UI.Converters
{
    public class AccountNameConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Returns an empty string when the value is not a Guid, when no employee matches it, or
        /// when the parameter names a member that has no case below.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Guid? userId = value as Guid?;
            // The parameter must be non-null text that names an EmployeePropertyEnum member, or
            // Enum.Parse throws. It is parsed before the Guid is checked.
            EmployeePropertyEnum employeeProperty = (EmployeePropertyEnum)Enum.Parse(typeof(EmployeePropertyEnum), parameter.ToString());

            if (userId.HasValue)
            {
                var employee = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetEmployeeByUserId(userId.Value);
                if (!(employee is null))
                {
                    switch (employeeProperty)
                    {
                        case EmployeePropertyEnum.FirstName:
                            return employee.FirstName;
                        case EmployeePropertyEnum.LastName:
                            return employee.LastName;
                        case EmployeePropertyEnum.Alias:
                            return employee.Alias;
                        case EmployeePropertyEnum.Facility:
                            // The Facility case reads the name of the employee's facility instead
                            // of a field on the employee itself.
                            return employee.Facility.Name;
                        default:
                            return string.Empty;
                    }
                }
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
