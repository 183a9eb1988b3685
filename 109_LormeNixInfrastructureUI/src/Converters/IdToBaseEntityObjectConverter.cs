/*
 * Converts a Guid bound from XAML into the entity it identifies, and the entity back into its Id.
 * The converter parameter must be the entity's Type. That type's simple name selects a manager
 * from ManagerBCMapper, and the manager loads the entity. The multi-value converter reuses this
 * lookup and then reads one named property of the loaded entity through ReflectionHelper.
 */
using LormeNix.Foundation.Utilities;
using System;
using System.Windows.Data;

namespace LormeNix.Infrastructure.UI.Converters
{
    public class BaseEntityIdToBaseEntityObjectConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The "as Guid?" cast gives null for anything that is not a boxed Guid, so a wrong
            // source type returns null rather than throwing.
            var id = value as Guid?;

            var businessObjectType = parameter as System.Type;

            if (!id.HasValue || businessObjectType == null)
            {
                return null;
            }

            //Get manager bc instance
            var managerBC = ManagerBC.ManagerBCMapper.Instance.GetManagerBC(businessObjectType.Name) as ManagerBC.IRootEntityManagerBC;

            // The lookup is keyed by Type.Name alone. A type with no registered manager, or whose
            // manager is not an IRootEntityManagerBC, converts to null.
            if (managerBC == null)
            {
                return null;
            }

            return managerBC.Get(id.Value, null);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var objectValue = value as Entity.BaseEntity;

            if (objectValue == null)
            {
                return null;
            }

            // The value is the entity's Id, so a two-way binding writes the selected entity's key
            // back to the source.
            return objectValue.Id;
        }
    }

    public class BaseEntityIdToBaseEntityObjectPropertyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // values[0] must be the Guid id and values[1] the property name to read. The converter
            // parameter is passed through unchanged as the entity Type.
            var id = values[0] as Guid?;
            var propertyName = values[1] as string;

            var baseEntityIdToBaseEntityObjectConverter = new BaseEntityIdToBaseEntityObjectConverter();
            var baseEntityObject = baseEntityIdToBaseEntityObjectConverter.Convert(id, targetType, parameter, culture);

            if (baseEntityObject == null)
            {
                return null;
            }
            var propertyValue = ReflectionHelper.GetPropertyValue(baseEntityObject, propertyName);

            return propertyValue;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {

            return null;
        }
    }
}
