/*
 * Produces a chart axis label from a query: the parameter chooses which query property to read,
 * and that property's alias is shown when set, otherwise the business property's resource name.
 */
using System;
using System.Globalization;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Converters;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Fusion.Gadgets.Converters
{
    public class GadgetQueryPropertyToStringConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A parameter that is not a GraphPropertiesType leaves this null, which yields an
            // empty string.
            var graphpropertiesType = parameter as GraphPropertiesType?;

            if (value is QueryModel && graphpropertiesType.HasValue)
            {
                var query = (Query)value;
                // DependentValue picks index 1 and any other value index 0; with a single parsed
                // property, DependentValue finds nothing and returns empty.
                var isActionPropery = graphpropertiesType == GraphPropertiesType.DependentValue ? 1 : 0;
                var graphProperty = MetadataParser.GetPacketFromXML(query.Content, false, null, query.CalculatedValues).QueryProperties.ElementAtOrDefault(isActionPropery);

                if (graphProperty != null)
                {
                    return !string.IsNullOrEmpty(graphProperty.Alias)
                        ? graphProperty.Alias
                        : (new BONameToResourceStringConverter().Convert(graphProperty.BusinessProperty, targetType, null, culture) as string);
                }
            }

            return string.Empty;
        }
    }
}
