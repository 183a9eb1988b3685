/*
 * Picks the data object that a labor cost calculation, the first bound value, points at according
 * to its ComponentDataType: its ComponentDetailMapping, its ComponentData, or for discrete
 * component data the calculation in the second bound collection whose Id equals its
 * ComponentDataId. Any other type, a first value that isn't a calculation, or no match gives null.
 */
using System;
using System.Globalization;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Converters
{
    public class ComponentDataConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            object result = null;

            var lcCalc = values[0] as LaborCostCalculation;
            if (lcCalc != null)
            {
                switch (lcCalc.ComponentDataType)
                {
                    case ComponentDataType.ApplySizeSelection:
                        result = lcCalc.ComponentDetailMapping;
                        break;
                    case ComponentDataType.ComponentData:
                        result = lcCalc.ComponentData;
                        break;
                    case ComponentDataType.DiscreteComponentData:
                        var results = values[1] as System.Collections.IEnumerable;
                        // The foreach casts each element to LaborCostCalculation, so the
                        // collection must hold only those, and the first Id match wins.
                        foreach (LaborCostCalculation bo in results)
                        {
                            if (bo.Id == lcCalc.ComponentDataId)
                            {
                                result = bo;
                                break;
                            }
                        }
                        break;
                }
            }

            return result;
        }
    }
}
