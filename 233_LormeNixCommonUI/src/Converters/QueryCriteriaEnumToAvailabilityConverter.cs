/*
 * Supplies the filter criteria offered for a field. Date properties get every
 * QueryFilterCriterion; all other inputs, including values that are not BusinessPropertyMetadata,
 * get every criterion except those in MetadataParser.QueryDateCriteria.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Common.UI.Converters
{
    public class QueryCriteriaEnumToAvailabilityConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only include the date properties in the criteria list, if the field being filtered is a date
            if (value is BusinessPropertyMetadata)
            {
                var bpmd = (BusinessPropertyMetadata)value;
                if (MetadataParser.IsDateProperty(bpmd.BusinessObjectMetadataId, bpmd.Id))
                {
                    return Enum.GetValues(typeof(QueryFilterCriterion));
                }
            }
            // The two branches return different shapes: an Array in the date branch, and here a
            // lazily filtered sequence that is evaluated again each time the target enumerates it.
            return Enum.GetValues(typeof(QueryFilterCriterion))
                .Cast<QueryFilterCriterion>()
                .Where(q => !MetadataParser.QueryDateCriteria.Contains(q));
        }
    }
}
