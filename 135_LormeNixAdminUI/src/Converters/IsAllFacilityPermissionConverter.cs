/*
 * Decides whether a permission row applies beyond a single facility. It takes a permission
 * selection row and loads the full permission entity by the row's id through the manager lookup.
 * It answers true when the permission service does not classify that permission as a facility
 * permission.
 */
using System;
using System.Globalization;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;

namespace LormeNix.Admin.UI.Converters
{
    public class IsAllFacilityPermissionConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value returns Binding.DoNothing, so the target keeps its current value
            // instead of receiving false.
            if (value == null)
            {
                return System.Windows.Data.Binding.DoNothing;
            }
            PermissionSelectionDisplayModel displayModel = value as PermissionSelectionDisplayModel;
            // The entity is fetched again on every conversion, using only the row's
            // PermissionEntityId.
            PermissionEntity permission = ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>().Get(displayModel.PermissionEntityId);

            return !PermissionService.IsFacilityPermission(permission);
        }
    }
}
