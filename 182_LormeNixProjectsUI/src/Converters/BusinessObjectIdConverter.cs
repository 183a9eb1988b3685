/*
 * Shows the name or reference of an order transaction or structure given only its Guid id, with
 * the converter parameter choosing both the entity type and the field. Each conversion fetches the
 * entity again through its manager from ManagerBCMapper, so nothing is cached here. Anything that
 * can't be resolved yields an empty string: a value that isn't a Guid, a parameter that isn't a
 * BusinessObjectIdConverterUsage, a missing entity, or a null field.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{
public sealed class BusinessObjectIdConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var result = string.Empty;
        // Both type checks are needed because binding passes the parameter as object, so in XAML
        // it must be the enum value itself; the enum's name given as a plain string fails the
        // check and shows nothing.
        if (value is Guid && parameter is BusinessObjectIdConverterUsage)
        {
            var id = (Guid)value;
            var usageType = (BusinessObjectIdConverterUsage)parameter;

            switch (usageType)
            {
                case BusinessObjectIdConverterUsage.OTName:
                case BusinessObjectIdConverterUsage.OTReference:
                    var ot = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(id, null, false);
                    if (ot != null)
                    {
                        // The two usage values share one fetch and this picks the field, so OTName
                        // with a null Name gives an empty string rather than falling back to
                        // Reference.
                        if (usageType == BusinessObjectIdConverterUsage.OTName && ot.Name != null)
                        {
                            result = ot.Name;
                        }
                        else if (usageType == BusinessObjectIdConverterUsage.OTReference && ot.Reference != null)
                        {
                            result = ot.Reference;
                        }
                    }
                    break;
                case BusinessObjectIdConverterUsage.StructureName:
                case BusinessObjectIdConverterUsage.StructureReference:
                    var structure = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(id, null, false);
                    if (structure != null)
                    {
                        if (usageType == BusinessObjectIdConverterUsage.StructureName && structure.Name != null)
                        {
                            result = structure.Name;
                        }
                        else if (usageType == BusinessObjectIdConverterUsage.StructureReference && structure.Reference != null)
                        {
                            result = structure.Reference;
                        }
                    }
                    break;
            }
        }

        return result;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
}
