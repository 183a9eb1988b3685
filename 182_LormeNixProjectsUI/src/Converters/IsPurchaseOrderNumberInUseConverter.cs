/*
 * Reports whether the purchase order number in a grid row is already used by a group. The values
 * are expected as a row handle, a grid view and a group that is either an InvoiceGroup or a
 * StructureDeliveryGroup. The row's source entity is fetched through the grid helper and compared
 * by Id with the group's purchase order numbers. Any missing or non-matching input returns false.
 */
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Converters
{
    public class IsPurchaseOrderNumberInUseConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return false;

            var rowHandle = values[0] as RowHandle;
            var dxGrid = values[1] as GridViewBase;
            var group = (values[2] as InvoiceGroup);
            var structureDeliveryGroup = (values[2] as StructureDeliveryGroup);
            // An invoice group is tried first. A group of neither kind leaves the list null, and
            // the result is then false.
            IReadOnlyList<PurchaseOrderNumber> group_PurchaseOrderNumbersInUse = group != null ? group.PurchaseOrderNumbers : structureDeliveryGroup != null ? structureDeliveryGroup.PurchaseOrderNumbers : null;

            if (rowHandle != null && dxGrid != null && group_PurchaseOrderNumbersInUse != null)
            {
                var po = DxGridHelper.GetRowSourceEntity(rowHandle, dxGrid) as PurchaseOrderNumber;

                if (po != null)
                {
                    return group_PurchaseOrderNumbersInUse.Any(item => item.Id == po.Id);
                }
            }

            return false;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
